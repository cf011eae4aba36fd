#region using

using System;

#endregion

namespace ElriNia
{
/// <summary>
/// Arguments of the event connected with video entity.
/// </summary>
[Serializable()]
public class VideoPartnerArgs : CtiEventArgs
{
    /// <summary>
    /// Video partner's information.
    /// </summary>
    public VideoPartnerInfo Info;
    /// <summary>
    /// Read-only through EventType; kept as a private field so it still travels with the object
    /// when serialized.
    /// </summary>
    private DevEventType m_type;
    #region ctor
    /// <summary>
    /// Constructs a VideoPartnerArgs using type of event and partner's info.
    /// </summary>
    /// <param name="type">Type of the event.</param>
    /// <param name="partner">Info of the video partner.</param>
    public VideoPartnerArgs(DevEventType type, VideoPartnerInfo partner)
    {
        m_type = type;
        // Kept as passed; a null partner is not rejected.
        Info = partner;
    }
    #endregion
    #region properties
    /// <summary>
    /// Type of the event.
    /// </summary>
    public DevEventType EventType
    {
        get { return m_type; }
    }
    #endregion
}
}
