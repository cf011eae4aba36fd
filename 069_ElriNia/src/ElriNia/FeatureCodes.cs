namespace ElriNia {
  /// <summary>
  /// Explicit, non-sequential code numbers; editing one changes the value every caller compares
  /// against, while reordering members changes nothing.
  /// </summary>
  public enum FeatureCodes {
    BackgroundMusic = 111118,
    BargeIn = 111208,
    BargeInOneDigit = 111602,
    CallForward = 111106,
    CallForwardAll = 111101,
    CallForwardBusy = 111102,
    CallForwardNoAns = 111103,
    CallForwardBNA = 111104,
    CallForwardRing = 111105,
    CampOn = 111204,
    CampOnCancel = 111205,
    CampOnOneDigit = 111605,
    DirectedCallPickup = 111229,
    DoNotDisturb = 111108,
    DoorBox = 111236,
    ForceTrunkDisconnect = 111026,
    TrunkAccess = 111215,
    GeneralMessage = 111022,
    OwnGroupPickup = 111225,
    GroupPickupSpecified = 111226,
    CallPickup = 111227,
    GroupCallPickup = 111228,
    LastNumberRedial = 111212,
    MeetMePageInitiateExternal = 111213,
    MeetMePageInitiateInternal = 111214,
    MeetMePageJoinExternal = 111222,
    MeetMePageJoinInternal = 111221,
    MessageWaitingSet = 111016,
    MessageWaitingReset = 111111,
    MsgWaiting = 111607,
    NightService = 111001,
    OffHookSignaling = 111604,
    PagingExternal = 111220,
    PagingInternal = 111219,
    PagingCombined = 111224,
    PersonalGreeting = 111158,
    CustomMessage = 111114,
    RingTone = 111120,
    RingToneCheck = 111121,
    RingVolume = 111137,
    SwitchVoiceSignaling = 111603,
    VoiceMailLocal = 111251,
    VoiceMailTransfer = 111609,
    VoiceOver = 111241,
    VoiceOverOneDigit = 111608,
    Park = 111231,
    Unpark = 111232,
    /// <summary>
    /// Off-premise forwarding mirrors the local set: 111141 to 111144 pair with CallForwardAll
    /// 111101 to CallForwardBNA 111104.
    /// </summary>
    FwdOffPremise = 111140,
    FwdOffPremiseAll = 111141,
    FwdOffPremiseBusy = 111142,
    FwdOffPremiseNoAns = 111143,
    FwdOffPremiseBNA = 111144
  }
}
