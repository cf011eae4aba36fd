/*
 * Callbacks the owner of an IPhone receives: close and removal, and button changes with mode and
 * state. Also covered are replies carrying a request id and status, phone state changes, and three
 * raw device-specific values.
 */
namespace MimeVio
{
	public interface IPhoneListener
	{
		void phoneClose(IPhone phone);
		void phoneRemove(IPhone phone);
		void phoneButton(IPhone phone, int buttonID, int mode, int state);
		void phoneReply(IPhone phone, int requestID, int status);
		void phoneState(IPhone phone, int phoneState, int details);
		void phoneDevSpecific(IPhone phone, int parm1, int parm2, int parm3);
	}
}
