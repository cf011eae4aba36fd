/*
 * Maps countries to their international dialing prefixes, e.g. UnitedKingdom 44.
 */
namespace ElriNia {
  public enum CountryCodes {
    UnitedStates = 1,
    UnitedKingdom = 44,
    Mexico = 52,
    Australia = 61,
    NewZealand = 64,
    Japan = 81
  }
}
