/*
 * Callback contract for phone message key presses, responses and request errors.
 */
namespace ElriNia {
  public interface IPhoneMsgClient {
    void PhoneKeyPress( PhoneKeyEventArgs args );

    void PhoneResponse(PhoneMsgResponse response);

    void RequestError(PhoneMsgError error);
  }
}
