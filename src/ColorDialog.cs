/// <summary>
/// Serializable enum of three values, Brown, Blue and Pink, numbered from zero.
/// </summary>
[System.Serializable]
public enum ColorDialog {
   Brown,
   Blue,
   Pink
}
