/// <summary>
/// Serializable enum of four values, Default through None, numbered from zero.
/// </summary>
[System.Serializable]
public enum MouseIcon {
   Default,
   Action,
   Dialog,
   None
}
