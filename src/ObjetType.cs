/// <summary>
/// Serializable enum of ten values, Misc through Cape, numbered from zero.
/// </summary>
[System.Serializable]
public enum ObjetType {
   Misc,
   Weapon,
   Helmet,
   Torso,
   Shoes,
   Shield,
   Spell,
   Conso,
   Pauldron,
   Cape
}
