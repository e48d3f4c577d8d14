/// <summary>
/// Serializable enum of four values, Wood through Glass, numbered from zero.
/// </summary>
[System.Serializable]
public enum ScrapType {
   Wood,
   Metal,
   Cloth,
   Glass
}
