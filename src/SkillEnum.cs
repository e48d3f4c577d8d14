/// <summary>
/// Serializable enum of nineteen values; declaration order sets each underlying integer, starting
/// at zero.
/// </summary>
[System.Serializable]
public enum SkillEnum {
   MainsNues,
   Lame,
   Contondant,
   Arc,
   Lancer,
   Gun,
   Arcane,
   Guerison,
   Transmutation,
   Baton,
   SansArmure,
   ArmureLegere,
   ArmureIntermediaire,
   ArmureLourde,
   Crochetage,
   Parade,
   Piquant,
   Esquive,
   Reparation
}
