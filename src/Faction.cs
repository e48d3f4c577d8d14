/// <summary>
/// Serializable enum of six values, Passive through World, numbered from zero.
/// </summary>
[System.Serializable]
public enum Faction {
   Passive,
   Monster,
   HumanNice,
   HumanBad,
   Player,
   World
}
