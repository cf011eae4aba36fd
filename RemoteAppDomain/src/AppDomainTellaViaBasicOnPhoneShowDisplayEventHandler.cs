/*
 * Void delegate passing display text and status strings plus four integer display and cursor
 * values.
 */
namespace RemoteAppDomain
{
    public delegate void AppDomainTellaViaBasicOnPhoneShowDisplayEventHandler(string dispChar, string detailStatus, int timeDisp, int doubleTargetArea, int cursorFlashLine, int cursorFlashFigure);
}
