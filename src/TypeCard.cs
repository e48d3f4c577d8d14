/// <summary>
/// Serializable enum of six values, Weapon through Effect, numbered from zero.
/// </summary>
[System.Serializable]
public enum TypeCard
{
   Weapon,
   Armor,
   Spell,
   Usable,
   Monster,
   Effect
}
