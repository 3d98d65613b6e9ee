/// <summary>
/// The emperor's gender, which picks the pronouns shown in the texts.
/// </summary>
public enum Gender {MALE, FEMALE, UNKNOWN};
