/// <summary>
/// Serializable enum of seven values, Metal through Verre, numbered from zero.
/// </summary>
[System.Serializable]
public enum Matiere {
   Metal,
   Bois,
   Cuir,
   Tissu,
   Ossements,
   Pierre,
   Verre
}
