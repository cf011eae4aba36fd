/*
 * Three options for an email message: NoChange 0, Save 1, Delete 2.
 */
namespace ElriNia {
  public enum EmailMsgOption {
    NoChange = 0,
    Save = 1,
    Delete = 2
  }
}
