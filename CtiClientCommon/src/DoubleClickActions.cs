/*
 * Lists the choices returned by ICtiClient.DoubleClickBehavior; VoiceMail, being first, is the
 * default.
 */
namespace CtiClientCommon
{
    public enum DoubleClickActions
    {
		VoiceMail,
		VoiceOver,
		CampOn
	}
}
