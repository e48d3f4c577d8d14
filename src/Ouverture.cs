/// <summary>
/// Serializable enum of five values, Porte through CoulissanteHorDouble, numbered from zero.
/// </summary>
[System.Serializable]
public enum Ouverture {
   Porte,
   Trappe,
   CoulissanteVert,
   CoulissanteHor,
   CoulissanteHorDouble
}
