/*
 * Sends a PhoneMsg to either an IPhoneMsgClient handler or a monitor Guid, returning an int.
 */
using System;

namespace ElriNia {
  public interface IPhoneMsgServer {
    int SendPhoneMessage(IPhoneMsgClient handler, PhoneMsg request);

    int SendPhoneMessage(Guid monitor, PhoneMsg request);

    int EndPhoneMessage(string ext);

    PhoneMsgList PhoneMessageTemplates {
      get; set;
    }
  }
}
