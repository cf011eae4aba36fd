/*
 * Directory kinds: Company 0, Contacts 1, Personal 2.
 */
namespace ElriNia {
  public enum DirTypes {
    Company = 0,
    Contacts = 1,
    Personal = 2
  }
}
