/*
 * Defines the XML message model for a CSTA link. It holds request, response and event classes
 * shaped for XmlSerializer, enums whose member names become element text, a per-socket receive
 * state object, and an XmlTextWriter that drops the xsd and xsi namespace declarations. Most
 * constructors pre-fill strings with "" and nested objects with fresh instances, so those elements
 * are written even when unset, while members left null drop out of the output. Nested classes
 * build paths such as privateData/private/keyNumber, and several private blocks are renamed to the
 * element "private". ClientData carries a socket with its buffers, the current PARSE_STATES step,
 * the root name found and the Type chosen for it, and Reset returns it to the first step between
 * messages. CSTAErrorCode places one OPERATION value in the one of its three error strings where
 * that value belongs, and parses it back.
 */
using Microsoft.VisualBasic.CompilerServices;
using System;
using System.IO;
using System.Text;
using System.Collections;
using System.Net.Sockets;
using System.Xml;
using System.Xml.Serialization;
namespace BranoTia
{
    /// <summary>
    /// Container for the CSTA message types, the enums they use and the per-client parse state. The
    /// nested classes are shaped for XmlSerializer, so renaming a public property, class or enum
    /// member changes the XML element or value written and accepted on the wire.
    /// </summary>
    public class XmlApiCommon
    {
        #region - constants
        /// <summary>
        /// XML String defines
        /// </summary>
        public const string ECMA_NAMESPACE = "http://www.ecma.ch/standards/ecma-323/csta/ed2";
        /// <summary>
        /// Markers for scanning the raw byte stream. "&gt;" closes the root tag, " " ends the root
        /// element name, "/&gt;" closes an empty root element, "&lt;" opens a tag and "&lt;?" opens
        /// the XML declaration. They match the PARSE_STATES steps.
        /// </summary>
        public const string END_OF_CLASS = ">";
        /// <summary>
        /// This marks the end of the root name only when the root tag has attributes or whitespace
        /// after the name, as in "&lt;MakeCall xmlns=...&gt;". A bare "&lt;MakeCall&gt;" contains
        /// no space at all.
        /// </summary>
        public const string END_OF_CLASS_NAME = " ";
        /// <summary>
        /// A root written as "&lt;AnswerCallResponse /&gt;" ends with this two-byte marker and has
        /// no separate closing tag, so the document ends where this marker ends.
        /// </summary>
        public const string END_OF_EMPTY_CLASS = "/>";
        /// <summary>
        /// This is also the first byte of START_OF_VERSION and of every closing tag "&lt;/", so
        /// what a match means depends on the step the scan is in.
        /// </summary>
        public const string START_OF_CLASS = "<";
        /// <summary>
        /// Because this pair begins with "&lt;", the declaration has to be passed before
        /// START_OF_CLASS is sought, and WAIT_FOR_START_OF_VERSION is the first member of
        /// PARSE_STATES.
        /// </summary>
        public const string START_OF_VERSION = "<?";
        #endregion
        #region - classes
        #region AddressInfo
        /// <summary>
        /// Defaults to IPV4 with an empty address, so a new instance serializes as an element with
        /// an empty address rather than leaving it out.
        /// </summary>
        [Serializable()]
        public class AddressInfo
        {
            /// <summary>
            /// IPV4 is set explicitly because the enum's zero value is NetBIOS. Without this line a
            /// new AddressInfo would write &lt;addressType&gt;NetBIOS&lt;/addressType&gt;.
            /// </summary>
            public AddressInfo() : base()
            {
                _addressType = ADDRESS_TYPE.IPV4;
                _address = "";
            }
            private ADDRESS_TYPE _addressType;
            /// <summary>
            /// As an enum value type this is always written, as its member name, for example
            /// &lt;addressType&gt;IPV4&lt;/addressType&gt;. It is never left out the way a null
            /// string is.
            /// </summary>
            public ADDRESS_TYPE addressType
            {
                get { return _addressType; }
                set { _addressType = value; }
            }
            private string _address;
            /// <summary>
            /// If this is set to null, XmlSerializer leaves the address element out entirely. An
            /// empty string still writes an empty element.
            /// </summary>
            public string address
            {
                get { return _address; }
                set { _address = value; }
            }
        }
        #endregion
        #region AnswerCall
        /// <summary>
        /// [Serializable] has no effect on XmlSerializer, which only needs the public parameterless
        /// constructor and the public read/write properties. This class serializes under the root
        /// &lt;AnswerCall&gt; with one callToBeAnswered child.
        /// </summary>
        [Serializable()]
        public class AnswerCall
        {
            public AnswerCall() : base()
            {
                // Creating the Call here means callToBeAnswered is written with empty callID and
                // deviceID children even when nothing has been assigned.
                _callToBeAnswered = new Call();
            }
            private Call _callToBeAnswered;
            public Call callToBeAnswered
            {
                get { return _callToBeAnswered; }
                set { _callToBeAnswered = value; }
            }
        }
        /// <summary>
        /// With no properties, this class writes only an empty &lt;AnswerCallResponse&gt; root, and
        /// reading one back gives an instance with nothing to inspect beyond its type.
        /// </summary>
        [Serializable()]
        public class AnswerCallResponse
        {
            public AnswerCallResponse() : base()
            {
            }
        }
        #endregion
        #region AssociateData
        /// <summary>
        /// Both members are pre-filled, so an unset AssociateData still writes existingCall, with
        /// empty callID and deviceID, and an empty deviceInfo.
        /// </summary>
        [Serializable()]
        public class AssociateData
        {
            public AssociateData() : base()
            {
                _existingCall = new Call();
                _deviceInfo = "";
            }
            private Call _existingCall;
            public Call existingCall
            {
                get { return _existingCall; }
                set { _existingCall = value; }
            }
            private string _deviceInfo;
            /// <summary>
            /// This is a plain string, unlike the DeviceInfo type of the same stem, so it is
            /// written as element text with no children.
            /// </summary>
            public string deviceInfo
            {
                get { return _deviceInfo; }
                set { _deviceInfo = value; }
            }
        }
        /// <summary>
        /// This class has no members and writes an empty root, in the same way as the other
        /// response classes.
        /// </summary>
        [Serializable()]
        public class AssociateDataResponse
        {
            public AssociateDataResponse() : base()
            {
            }
        }
        #endregion
        #region Call
        /// <summary>
        /// Shared call reference. Both strings start as "" rather than null, so XmlSerializer
        /// always writes &lt;callID/&gt; and &lt;deviceID/&gt; even when they are unset.
        /// </summary>
        [Serializable()]
        public class Call
        {
            public Call() : base()
            {
                _callID = "";
                _deviceID = "";
            }
            private string _callID;
            /// <summary>
            /// This is the identifier half of the Call reference. It is serialized as
            /// &lt;callID&gt; inside whichever element holds the Call, such as callToBeHeld or
            /// connection.
            /// </summary>
            public string callID
            {
                get { return _callID; }
                set { _callID = value; }
            }
            private string _deviceID;
            public string deviceID
            {
                get { return _deviceID; }
                set { _deviceID = value; }
            }
        }
        #endregion
        #region CallClearedEvent
        /// <summary>
        /// The cleared-call event defaults to cause normalClearing with a full privateData block. A
        /// new instance therefore writes monitorCrossRefID, clearedCall, cause and
        /// privateData/private/keyNumber, all with empty text apart from the cause.
        /// </summary>
        [Serializable()]
        public class CallClearedEvent
        {
            public CallClearedEvent() : base()
            {
                _monitorCrossRefID = "";
                _clearedCall = new Call();
                _cause = CAUSE.normalClearing;
                // PrivateData builds its own Private in turn, so this one line produces the
                // two-level <privateData><private><keyNumber/></private></privateData> nesting.
                _privateData = new PrivateData();
            }
            private string _monitorCrossRefID;
            public string monitorCrossRefID
            {
                get { return _monitorCrossRefID; }
                set { _monitorCrossRefID = value; }
            }
            private Call _clearedCall;
            public Call clearedCall
            {
                get { return _clearedCall; }
                set { _clearedCall = value; }
            }
            private CAUSE _cause;
            public CAUSE cause
            {
                get { return _cause; }
                set { _cause = value; }
            }
            private PrivateData _privateData;
            public PrivateData privateData
            {
                get { return _privateData; }
                set { _privateData = value; }
            }
        }
        #endregion
        #region CallInformationEvent
        /// <summary>
        /// XmlElement on an ArrayList writes each entry as a flat repeated element with no wrapper.
        /// privateData and userData stay null unless assigned, and XmlSerializer leaves null
        /// members out, so by default neither element appears.
        /// </summary>
        public class CallInformationEvent
        {
            /// <summary>
            /// callingDevice starts as an empty list, which writes nothing at all. Adding two
            /// Device objects writes two sibling &lt;callingDevice&gt; elements directly under the
            /// event, each holding a deviceIdentifier.
            /// </summary>
            public CallInformationEvent() : base()
            {
                _monitorCrossRefID = "";
                _connection = new Call();
                // This single device is pre-filled, so <device><deviceIdentifier/></device> is
                // always written, unlike the optional privateData and userData.
                _device = new Device();
                _callingDevices = new ArrayList();
            }
            private string _monitorCrossRefID;
            public string monitorCrossRefID
            {
                get { return _monitorCrossRefID; }
                set { _monitorCrossRefID = value; }
            }
            private Call _connection;
            public Call connection
            {
                get { return _connection; }
                set { _connection = value; }
            }
            private Device _device;
            public Device device
            {
                get { return _device; }
                set { _device = value; }
            }
            private ArrayList _callingDevices;
            /// <summary>
            /// Each entry must be a Device. Any other type in the list makes serialization throw,
            /// because only Device is mapped to "callingDevice".
            /// </summary>
            [XmlElement("callingDevice", typeof(Device))]
            public ArrayList callingDevice
            {
                get { return _callingDevices; }
                set { _callingDevices = value; }
            }
            private CallInfoPrivate _privateData;
            /// <summary>
            /// The element name given here equals the property name, so this attribute does not
            /// rename the element. It marks privateData as a plain nested element whose content is
            /// CallInfoPrivate.
            /// </summary>
            [XmlElement("privateData")]
            public CallInfoPrivate privateData
            {
                get { return _privateData; }
                set { _privateData = value; }
            }
            private UserData _userData;
            /// <summary>
            /// As with privateData, the attribute keeps the element name userData. When assigned,
            /// it nests UserData, whose text sits in a &lt;string&gt; child.
            /// </summary>
            [XmlElement("userData")]
            public UserData userData
            {
                get { return _userData; }
                set { _userData = value; }
            }
        }
        #endregion
        #region CallInfoPrivate
        /// <summary>
        /// This is the middle layer of the calling-device path:
        /// privateData/private/callingDeviceInfo/deviceInfoExListItem, with an optional
        /// deviceInfoEx beside the list.
        /// </summary>
        [Serializable()]
        public class CallInfoPrivate
        {
            public CallInfoPrivate() : base()
            {
                // Pre-filling the private block means that an assigned CallInfoPrivate always
                // writes <private>, with at least an empty callingDeviceInfo wrapper inside.
                _userPrivate = new CallInfoUserPrivate();
            }
            private CallInfoUserPrivate _userPrivate;
            /// <summary>
            /// Renamed to "private" because the word is a C# keyword and cannot be used as the
            /// property name directly.
            /// </summary>
            [XmlElement(ElementName = "private")]
            public CallInfoUserPrivate UserPrivate
            {
                get { return _userPrivate; }
                set { _userPrivate = value; }
            }
        }
        #endregion
        #region CallInfoUserPrivate
        /// <summary>
        /// The list and the single deviceInfoEx sit side by side under &lt;private&gt;. The list is
        /// always present, and deviceInfoEx appears only once assigned.
        /// </summary>
        [Serializable()]
        public class CallInfoUserPrivate
        {
            public CallInfoUserPrivate() : base()
            {
                // A non-null but empty ArrayList writes just the wrapper element
                // <callingDeviceInfo/>. Setting the property to null instead drops the wrapper
                // too.
                _deviceInfoList = new ArrayList();
            }
            private ArrayList _deviceInfoList;
            /// <summary>
            /// Written as a &lt;callingDeviceInfo&gt; wrapper holding &lt;deviceInfoExListItem&gt;
            /// children. Only DeviceInfoListItem entries are mapped.
            /// </summary>
            [XmlArray(ElementName="callingDeviceInfo")]
            [XmlArrayItem("deviceInfoExListItem", typeof(DeviceInfoListItem))]
            public ArrayList callingDeviceInfo
            {
                get { return _deviceInfoList; }
                set { _deviceInfoList = value; }
            }
            /// <summary>
            /// No default is set, so deviceInfoEx is left out of the output until something assigns
            /// it.
            /// </summary>
            private DeviceInfo _deviceInfo;
            [XmlElement(ElementName = "deviceInfoEx")]
            public DeviceInfo deviceInfoEx
            {
                get { return _deviceInfo; }
                set { _deviceInfo = value; }
            }
        }
        #endregion
        #region ClearConnection
        /// <summary>
        /// The clear request carries one connection reference. callID and deviceID are pre-filled
        /// with "", so both are written even if the caller sets only one.
        /// </summary>
        [Serializable()]
        public class ClearConnection
        {
            public ClearConnection() : base()
            {
                // This Call is replaced or filled in by the caller. Leaving it untouched sends a
                // connectionToBeCleared element with two empty children.
                _connectionToBeCleared = new Call();
            }
            private Call _connectionToBeCleared;
            public Call connectionToBeCleared
            {
                get { return _connectionToBeCleared; }
                set { _connectionToBeCleared = value; }
            }
        }
        /// <summary>
        /// This response has no members and writes an empty root element.
        /// </summary>
        [Serializable()]
        public class ClearConnectionResponse
        {
            public ClearConnectionResponse() : base()
            {
            }
        }
        #endregion
        #region ClientData
        /// <summary>
        /// Per-connection receive state. One instance is kept for each worker socket while its XML
        /// messages are assembled.
        /// </summary>
        public class ClientData
        {
            /// <summary>
            /// Only the socket comes from the caller. className "", the first parse step,
            /// startIndex 0 and typeID typeof(object) are the same values Reset sets, so a new
            /// instance differs from a reset one only in that the constructor also nulls
            /// workingBuffer.
            /// </summary>
            public ClientData(Socket workerSocket) : base()
            {
                // This holds the root element name once it has been read. It stays "" until then,
                // never null, so string comparisons against it need no null check.
                _className = "";
                // The false argument disables the byte order mark, so encoded output never gets
                // the three-byte preamble ahead of the XML declaration.
                _encoding = new UTF8Encoding(false);
                _messageBuffer = null;
                _parseState = PARSE_STATES.WAIT_FOR_START_OF_VERSION;
                _startIndex = 0;
                _typeID = typeof(object);
                // The first assignment to null is overwritten two lines later; the socket passed
                // in is the value kept.
                _workerSocket = null;
                _workingBuffer = null;
                _workerSocket = workerSocket;
            }
            private string _className;
            public string className
            {
                get { return _className; }
                set { _className = value; }
            }
            /// <summary>
            /// Each client gets its own UTF8Encoding instance, and being readonly it cannot be
            /// swapped after construction. Only the getter is public.
            /// </summary>
            readonly private UTF8Encoding _encoding;
            public UTF8Encoding encoding
            {
                get { return _encoding; }
            }
            /// <summary>
            /// The constructor leaves this null and Reset sets it back to null, so any reader must
            /// allow for null between messages.
            /// </summary>
            private byte[] _messageBuffer;
            public byte[] messageBuffer
            {
                get { return _messageBuffer; }
                set { _messageBuffer = value; }
            }
            /// <summary>
            /// The setter is public and nothing in this class advances the value. Only the
            /// constructor and Reset put it back to WAIT_FOR_START_OF_VERSION.
            /// </summary>
            private PARSE_STATES _parseState;
            public PARSE_STATES parseState
            {
                get { return _parseState; }
                set { _parseState = value; }
            }
            /// <summary>
            /// Both the constructor and Reset start this at 0.
            /// </summary>
            private int _startIndex;
            public int startIndex
            {
                get { return _startIndex; }
                set { _startIndex = value; }
            }
            /// <summary>
            /// Null is never stored by the constructor or by Reset. A test against typeof(object),
            /// not against null, tells whether a message type has been picked.
            /// </summary>
            private System.Type _typeID;
            public System.Type typeID
            {
                get { return _typeID; }
                set { _typeID = value; }
            }
            /// <summary>
            /// The public setter allows the socket to be replaced on an existing instance. The
            /// constructor is the only place in this class that assigns it from outside.
            /// </summary>
            private Socket _workerSocket;
            public Socket workerSocket
            {
                get { return _workerSocket; }
                set { _workerSocket = value; }
            }
            private byte[] _workingBuffer;
            public byte[] workingBuffer
            {
                get { return _workingBuffer; }
                set { _workingBuffer = value; }
            }

            /// <summary>
            /// Returns to the start state after a message is finished or dropped. workerSocket,
            /// workingBuffer and encoding are left as they are, so any bytes already buffered for
            /// the next message survive the reset.
            /// </summary>
            public void Reset()
            {
                // Clearing the name back to "" keeps the same non-null rule the constructor sets
                // up.
                className = "";
                // Dropping the reference discards the finished or abandoned message bytes.
                // workingBuffer is not touched here.
                messageBuffer = null;
                // Parsing always starts again by looking for "<?" (START_OF_VERSION).
                parseState = PARSE_STATES.WAIT_FOR_START_OF_VERSION;
                // This returns startIndex to 0, the same value the constructor gives, so the next
                // message starts from a fresh index.
                startIndex = 0;
                // typeof(object) marks that no message type has been chosen yet.
                typeID = typeof(object);
            }
        }
        #endregion
        #region ConferencedEvent
        /// <summary>
        /// The conference event defaults to cause singleStepConference. The three device and call
        /// members are pre-filled, so each writes empty child elements when unset.
        /// </summary>
        [Serializable()]
        public class ConferencedEvent
        {
            public ConferencedEvent() : base()
            {
                _monitorCrossRefID = "";
                _primaryOldCall = new Call();
                _conferencingDevice = new Device();
                _addedParty = new Device();
                // An empty list still writes an empty <conferenceConnections/> wrapper, because
                // the property is non-null. Each ConnectionListItem added becomes one
                // connectionListItem child.
                _conferenceConnections = new ArrayList();
                _cause = CAUSE.singleStepConference;
                _privateData = new PrivateData();
            }
            private string _monitorCrossRefID;
            public string monitorCrossRefID
            {
                get { return _monitorCrossRefID; }
                set { _monitorCrossRefID = value; }
            }
            private Call _primaryOldCall;
            public Call primaryOldCall
            {
                get { return _primaryOldCall; }
                set { _primaryOldCall = value; }
            }
            private Device _conferencingDevice;
            public Device conferencingDevice
            {
                get { return _conferencingDevice; }
                set { _conferencingDevice = value; }
            }
            private Device _addedParty;
            public Device addedParty
            {
                get { return _addedParty; }
                set { _addedParty = value; }
            }
            private ArrayList _conferenceConnections;
            /// <summary>
            /// Serialized as a &lt;conferenceConnections&gt; wrapper with
            /// &lt;connectionListItem&gt; children. IsNullable writes a null entry as an xsi:nil
            /// element instead of dropping it, so the number of list positions is kept.
            /// </summary>
            [XmlArray]
            [XmlArrayItem("connectionListItem", typeof(ConnectionListItem), IsNullable = true)]
            public ArrayList conferenceConnections
            {
                get { return _conferenceConnections; }
                set { _conferenceConnections = value; }
            }
            private CAUSE _cause;
            public CAUSE cause
            {
                get { return _cause; }
                set { _cause = value; }
            }
            private PrivateData _privateData;
            public PrivateData privateData
            {
                get { return _privateData; }
                set { _privateData = value; }
            }
        }
        #endregion
        #region ConnectionClearedEvent
        /// <summary>
        /// The connection-cleared event defaults to localConnectionInfo null and cause
        /// normalClearing, giving
        /// &lt;localConnectionInfo&gt;null&lt;/localConnectionInfo&gt;&lt;cause&gt;normalClearing&lt;/cause&gt;
        /// in a new instance.
        /// </summary>
        [Serializable()]
        public class ConnectionClearedEvent
        {
            public ConnectionClearedEvent() : base()
            {
                _monitorCrossRefID = "";
                // The dropped connection and the releasing device are pre-filled, so both elements
                // appear with empty contents until they are set.
                _droppedConnection = new Call();
                _releasingDevice = new Device();
                // "@null" is the C# escape that lets the keyword serve as the enum member name. It
                // serializes as the text "null".
                _localConnectionInfo = LOCAL_CONNECTION_INFO.@null;
                _cause = CAUSE.normalClearing;
                _privateData = new PrivateData();
            }
            private string _monitorCrossRefID;
            public string monitorCrossRefID
            {
                get { return _monitorCrossRefID; }
                set { _monitorCrossRefID = value; }
            }
            private Call _droppedConnection;
            public Call droppedConnection
            {
                get { return _droppedConnection; }
                set { _droppedConnection = value; }
            }
            private Device _releasingDevice;
            public Device releasingDevice
            {
                get { return _releasingDevice; }
                set { _releasingDevice = value; }
            }
            private LOCAL_CONNECTION_INFO _localConnectionInfo;
            public LOCAL_CONNECTION_INFO localConnectionInfo
            {
                get { return _localConnectionInfo; }
                set { _localConnectionInfo = value; }
            }
            private CAUSE _cause;
            public CAUSE cause
            {
                get { return _cause; }
                set { _cause = value; }
            }
            private PrivateData _privateData;
            public PrivateData privateData
            {
                get { return _privateData; }
                set { _privateData = value; }
            }
        }
        #endregion
        #region ConnectionListItem
        /// <summary>
        /// This is one entry of the conference and transfer connection lists. All three members are
        /// pre-filled, so each entry writes newConnection, oldConnection and endpoint with empty
        /// children until they are set.
        /// </summary>
        [Serializable()]
        public class ConnectionListItem
        {
            public ConnectionListItem() : base()
            {
                _newConnection = new Call();
                _oldConnection = new Call();
                // Endpoint holds a single deviceID, so an unset entry ends with
                // <endpoint><deviceID/></endpoint>.
                _endpoint = new Endpoint();
            }
            private Call _newConnection;
            public Call newConnection
            {
                get { return _newConnection; }
                set { _newConnection = value; }
            }
            private Call _oldConnection;
            public Call oldConnection
            {
                get { return _oldConnection; }
                set { _oldConnection = value; }
            }
            private Endpoint _endpoint;
            public Endpoint endpoint
            {
                get { return _endpoint; }
                set { _endpoint = value; }
            }
        }
        #endregion
        #region CSTAErrorCode
        /// <summary>
        /// Holds at most one of three error strings. Each is named after the XML element it fills,
        /// and null strings are left out of the output. Code should go through Opcode rather than
        /// setting the strings directly, so that only one of them is set at a time.
        /// </summary>
        [Serializable()]
        public class CSTAErrorCode
        {
            /// <summary>
            /// Unlike most classes here, the constructor leaves all three strings null.
            /// </summary>
            public CSTAErrorCode() : base()
            {
            }
            /// <summary>
            /// operation, privateErrorCode and stateIncompatibility have no defaults. A new
            /// instance therefore serializes with no child elements.
            /// </summary>
            private string _opString;
            /// <summary>
            /// The element name is operation, while the backing field is _opString. Opcode reads
            /// this one first.
            /// </summary>
            public string operation
            {
                get { return _opString; }
                set { _opString = value; }
            }
            private string _privString;
            /// <summary>
            /// This is checked second by Opcode, and only when operation is null or empty.
            /// </summary>
            public string privateErrorCode
            {
                get { return _privString; }
                set { _privString = value; }
            }
            private string _stateString;
            /// <summary>
            /// This is read last by Opcode, so it only takes effect when the other two are both
            /// null or empty.
            /// </summary>
            public string stateIncompatibility
            {
                get { return _stateString; }
                set { _stateString = value; }
            }

            #region - properties - 
            /// <summary>
            /// XmlIgnore keeps this computed view out of the XML; only the three strings travel on
            /// the wire.
            /// </summary>
            [ XmlIgnore()]
            public XmlApiCommon.OPERATION Opcode
            {
                // Getter checks operation first, then privateErrorCode, then stateIncompatibility,
                // and parses only the first non-empty one. If that one does not name an OPERATION
                // member, the result is unknown and the other strings are not tried. Enum.Parse is
                // case-sensitive and also accepts numeric text, so "3" yields invalidCallID.
                get {
                    // Example: operation null, privateErrorCode "notAbleToRecord" and
                    // stateIncompatibility "msgSuspended" return notAbleToRecord.
                    // stateIncompatibility is never read because the second branch matched.
                    XmlApiCommon.OPERATION opcode = XmlApiCommon.OPERATION.unknown;
                    // IsNullOrEmpty treats an empty <operation/> element like an absent one, so ""
                    // falls through to privateErrorCode. A string of spaces is not empty, so it is
                    // the one parsed; Enum.Parse rejects it and unknown is kept.
                    if (!String.IsNullOrEmpty(_opString)) {
                        // Digits outside the defined range, such as "99", raise no exception.
                        // Enum.Parse returns the raw value 99, and it is passed through as an
                        // OPERATION that matches no member rather than as unknown.
                        try {
                          // Parse failures are swallowed. The ProjectData calls only record and
                          // then clear the VB error state, and opcode keeps its unknown value.
                          opcode = (XmlApiCommon.OPERATION)Conversions.ToInteger(Enum.Parse(typeof(XmlApiCommon.OPERATION), _opString));
                      } catch (Exception e) {
                            // The caught exception is neither rethrown nor returned, so a string
                            // that fails to parse gives the same unknown result as an absent one.
                            ProjectData.SetProjectError(e);
                            ProjectData.ClearProjectError();
                      }
                    }
                    else if (!String.IsNullOrEmpty(_privString)) {
                        try {
                          // This branch is reached only when operation is null or empty. The same
                          // parse and integer conversion apply: "msgStopped" parses to member 14,
                          // converts to 14 and is cast back to msgStopped.
                          opcode = (XmlApiCommon.OPERATION)Conversions.ToInteger(Enum.Parse(typeof(XmlApiCommon.OPERATION), _privString));
                      } catch (Exception e) {
                            ProjectData.SetProjectError(e);
                            ProjectData.ClearProjectError();
                      }
                    }
                    else if (!String.IsNullOrEmpty(_stateString)) {
                        try {
                          // This is the last fallback. "msgSuspended" here gives msgSuspended,
                          // while "MsgSuspended" fails the case-sensitive name match and leaves
                          // unknown.
                          opcode = (XmlApiCommon.OPERATION)Conversions.ToInteger(Enum.Parse(typeof(XmlApiCommon.OPERATION), _stateString));
                      } catch (Exception e) {
                            ProjectData.SetProjectError(e);
                            ProjectData.ClearProjectError();
                      }
                    }
                    // Only one string is ever parsed per call, so a failure in the first non-empty
                    // string never lets a later, valid string through.
                    return opcode;
                }
                // Setter clears all three strings first, so at most one is set afterwards. Setting
                // unknown leaves all three null.
                set {
                    // Example: after Opcode = msgStopped and then Opcode = invalidFile,
                    // privateErrorCode is null again and only operation holds "invalidFile".
                    _opString = null;
                    _privString = null;
                    _stateString = null;
                    // unknown writes no string at all. Reading it back gives unknown through the
                    // getter's starting value, not through parsing.
                    if (value != XmlApiCommon.OPERATION.unknown)
                    {
                        // Decides which element carries each code. incorrectMsgState,
                        // invalidActiveConnectionState, msgSuspended and notAbleToResume go to
                        // stateIncompatibility. invalidTrackNumber, msgAutomaticallyStopped,
                        // msgStopped, notAbleToRecord and recordingTrackBufferLimitExceeded go to
                        // privateErrorCode. Every other code goes to operation. A new OPERATION
                        // member lands in operation unless a case is added here.
                        switch (value)
                        {
                            // value.ToString() gives the member name, for example
                            // "incorrectMsgState". That is exactly the text Enum.Parse reads back
                            // in the getter.
                            case XmlApiCommon.OPERATION.incorrectMsgState:
                                _stateString = value.ToString();
                                break;
                            case XmlApiCommon.OPERATION.invalidActiveConnectionState:
                                _stateString = value.ToString();
                                break;
                            // The cases are listed alphabetically, mixing the two groups, so check
                            // the field each case assigns rather than its position in the switch.
                            case XmlApiCommon.OPERATION.invalidTrackNumber:
                                _privString = value.ToString();
                                break;
                            case XmlApiCommon.OPERATION.msgAutomaticallyStopped:
                                _privString = value.ToString();
                                break;
                            case XmlApiCommon.OPERATION.msgStopped:
                                _privString = value.ToString();
                                break;
                            case XmlApiCommon.OPERATION.msgSuspended:
                                _stateString = value.ToString();
                                break;
                            // notAbleToRecord goes to the private code, while its neighbour
                            // notAbleToResume goes to the state string. Similar names do not share
                            // a target.
                            case XmlApiCommon.OPERATION.notAbleToRecord:
                                _privString = value.ToString();
                                break;
                            case XmlApiCommon.OPERATION.notAbleToResume:
                                _stateString = value.ToString();
                                break;
                            case XmlApiCommon.OPERATION.recordingTrackBufferLimitExceeded:
                                _privString = value.ToString();
                                break;
                            default:
                                // Round trip holds: the getter finds the same name in whichever
                                // string was set, so setting a value and reading it back gives the
                                // same value.
                                _opString = value.ToString();
                                break;
                        }
                    }
                }
            }
            #endregion
        }
        #endregion
        #region DeflectCall
        /// <summary>
        /// The deflect request names the call to move and the new destination as a plain string.
        /// Both are pre-filled, so an unset request writes empty elements.
        /// </summary>
        [Serializable()]
        public class DeflectCall
        {
            public DeflectCall() : base()
            {
                _callToBeDiverted = new Call();
                _newDestination = "";
            }
            private Call _callToBeDiverted;
            public Call callToBeDiverted
            {
                get { return _callToBeDiverted; }
                set { _callToBeDiverted = value; }
            }
            private string _newDestination;
            public string newDestination
            {
                get { return _newDestination; }
                set { _newDestination = value; }
            }
        }
        #endregion
        #region DeletedEvent
        /// <summary>
        /// This is the deleted-message notice carried inside PrivateEvent. The cause defaults to
        /// normal, and message and folderPath start empty, so all three elements appear.
        /// </summary>
        [Serializable()]
        public class DeletedEvent
        {
            public DeletedEvent() : base()
            {
                _message = "";
                _folderpath = "";
                _cause = CAUSE.normal;
            }
            private string _message;
            public string message
            {
                get { return _message; }
                set { _message = value; }
            }
            private CAUSE _cause;
            public CAUSE cause
            {
                get { return _cause; }
                set { _cause = value; }
            }
            private string _folderpath;
            public string folderPath
            {
                get { return _folderpath; }
                set { _folderpath = value; }
            }
        }
        #endregion
        #region DeletedEventPrivate
        /// <summary>
        /// This class only adds the &lt;deletedEvent&gt; layer between &lt;private&gt; and the
        /// notice itself.
        /// </summary>
        [Serializable()]
        public class DeletedEventPrivate
        {
            public DeletedEventPrivate() : base()
            {
                _data = new DeletedEvent();
            }
            private DeletedEvent _data;
            public DeletedEvent deletedEvent
            {
                get { return _data; }
                set { _data = value; }
            }
        }
        #endregion
        #region DeletedEventPrivateData
        /// <summary>
        /// Together with DeletedEventPrivate, this yields the path private/deletedEvent under the
        /// event's privateData.
        /// </summary>
        [Serializable()]
        public class DeletedEventPrivateData
        {
            public DeletedEventPrivateData() : base()
            {
                _private = new DeletedEventPrivate();
            }
            private DeletedEventPrivate _private;
            /// <summary>
            /// The rename makes the element &lt;private&gt;, even though the property is called
            /// DeleteInfo.
            /// </summary>
            [XmlElement(ElementName = "private")]
            public DeletedEventPrivate DeleteInfo
            {
                get { return _private; }
                set { _private = value; }
            }
        }
        #endregion
        #region DeleteMessage
        /// <summary>
        /// Both members start null, so a new DeleteMessage serializes empty until
        /// messageToBeDeleted and privateData are assigned.
        /// </summary>
        [Serializable()]
        public class DeleteMessage
        {

            /// <summary>
            /// Nothing is pre-filled, so both elements are left out until assigned.
            /// </summary>
            public DeleteMessage() : base()
            {
            }
            private string _msgToBeDeleted;
            public string messageToBeDeleted
            {
                get { return _msgToBeDeleted; }
                set { _msgToBeDeleted = value; }
            }
            /// <summary>
            /// When this is assigned, MsgPrivateData writes
            /// &lt;private&gt;&lt;folderPath/&gt;&lt;/private&gt; at minimum, because MsgPrivate
            /// pre-fills folderPath.
            /// </summary>
            private MsgPrivateData _privateData;
            public MsgPrivateData privateData
            {
                get { return _privateData; }
                set { _privateData = value; }
            }
        }
        #endregion
        #region DeleteMessageResponse
        /// <summary>
        /// This response has no members and writes an empty root element.
        /// </summary>
        [Serializable()]
        public class DeleteMessageResponse
        {
            public DeleteMessageResponse() : base()
            {
            }
        }
        #endregion
        #region DeliveredEvent
        /// <summary>
        /// The delivered event has the most members here. Seven Device members, one Call and one
        /// RedirectionDeviceID are created up front, so an unset instance still writes every one of
        /// those elements with empty identifiers.
        /// </summary>
        [Serializable()]
        public class DeliveredEvent
        {
            public DeliveredEvent() : base()
            {
                _monitorCrossRefID = "";
                _connection = new Call();
                _alertingDevice = new Device();
                _callingDevice = new Device();
                _calledDevice = new Device();
                // Starts as the notRequired choice, so an unset redirection writes
                // <lastRedirectionDevice><notRequired/></lastRedirectionDevice>.
                _lastRedirectionDevice = new RedirectionDeviceID();
                _cause = CAUSE.normal;
                _associatedCalledDevice = new Device();
                _privateData = new PrivateData();
                // The defaults describe a ringing connection: localConnectionInfo alerting and
                // cause normal.
                _localConnectionInfo = LOCAL_CONNECTION_INFO.alerting;
                _networkCallingDevice = new Device();
                _networkCalledDevice = new Device();
                _associatedCallingDevice = new Device();
            }
            private string _monitorCrossRefID;
            public string monitorCrossRefID
            {
                get { return _monitorCrossRefID; }
                set { _monitorCrossRefID = value; }
            }
            private Call _connection;
            public Call connection
            {
                get { return _connection; }
                set { _connection = value; }
            }
            private Device _alertingDevice;
            public Device alertingDevice
            {
                get { return _alertingDevice; }
                set { _alertingDevice = value; }
            }
            private Device _callingDevice;
            public Device callingDevice
            {
                get { return _callingDevice; }
                set { _callingDevice = value; }
            }
            private Device _calledDevice;
            public Device calledDevice
            {
                get { return _calledDevice; }
                set { _calledDevice = value; }
            }
            private RedirectionDeviceID _lastRedirectionDevice;
            public RedirectionDeviceID lastRedirectionDevice
            {
                get { return _lastRedirectionDevice; }
                set { _lastRedirectionDevice = value; }
            }
            private CAUSE _cause;
            public CAUSE cause
            {
                get { return _cause; }
                set { _cause = value; }
            }
            private Device _associatedCalledDevice;
            public Device associatedCalledDevice
            {
                get { return _associatedCalledDevice; }
                set { _associatedCalledDevice = value; }
            }
            private PrivateData _privateData;
            public PrivateData privateData
            {
                get { return _privateData; }
                set { _privateData = value; }
            }
            private LOCAL_CONNECTION_INFO _localConnectionInfo;
            public LOCAL_CONNECTION_INFO localConnectionInfo
            {
                get { return _localConnectionInfo; }
                set { _localConnectionInfo = value; }
            }
            private Device _networkCallingDevice;
            public Device networkCallingDevice
            {
                get { return _networkCallingDevice; }
                set { _networkCallingDevice = value; }
            }
            private Device _networkCalledDevice;
            public Device networkCalledDevice
            {
                get { return _networkCalledDevice; }
                set { _networkCalledDevice = value; }
            }
            private Device _associatedCallingDevice;
            public Device associatedCallingDevice
            {
                get { return _associatedCallingDevice; }
                set { _associatedCallingDevice = value; }
            }
        }
        #endregion
        #region Device
        /// <summary>
        /// Device wraps a single identifier string. Every device-valued member of the event classes
        /// therefore serializes as
        /// &lt;name&gt;&lt;deviceIdentifier&gt;…&lt;/deviceIdentifier&gt;&lt;/name&gt;.
        /// </summary>
        [Serializable()]
        public class Device
        {
            public Device() : base()
            {
                _deviceIdentifier = "";
            }
            private string _deviceIdentifier;
            public string deviceIdentifier
            {
                get { return _deviceIdentifier; }
                set { _deviceIdentifier = value; }
            }
        }
        #endregion
        #region DeviceInfo
        /// <summary>
        /// There are two parallel address and port pairs: addressInfo with videoSignalPort, and
        /// mineAddressInfo with mineVideoSignalPort. Each AddressInfo starts as IPV4 with an empty
        /// address.
        /// </summary>
        [Serializable()]
        public class DeviceInfo
        {
            public DeviceInfo() : base()
            {
                _deviceID = "";
                _deviceKind = "";
                _addressInfo = new AddressInfo();
                _videoSignalPort = "";
                _myAddressInfo = new AddressInfo();
                _myVideoSignalPort = "";
            }
            private string _deviceID;
            public string deviceID
            {
                get { return _deviceID; }
                set { _deviceID = value; }
            }
            private string _deviceKind;
            public string deviceKind
            {
                get { return _deviceKind; }
                set { _deviceKind = value; }
            }
            private AddressInfo _addressInfo;
            public AddressInfo addressInfo
            {
                get { return _addressInfo; }
                set { _addressInfo = value; }
            }
            private string _videoSignalPort;
            public string videoSignalPort
            {
                get { return _videoSignalPort; }
                set { _videoSignalPort = value; }
            }
            private AddressInfo _myAddressInfo;
            /// <summary>
            /// The element is named mineAddressInfo after the property, not after the
            /// _myAddressInfo field. Only property names reach the XML.
            /// </summary>
            public AddressInfo mineAddressInfo
            {
                get { return _myAddressInfo; }
                set { _myAddressInfo = value; }
            }
            private string _myVideoSignalPort;
            public string mineVideoSignalPort
            {
                get { return _myVideoSignalPort; }
                set { _myVideoSignalPort = value; }
            }
        }
        #endregion
        #region DeviceInfoListItem
        /// <summary>
        /// This is one entry of CallInfoUserPrivate.callingDeviceInfo, written as
        /// &lt;deviceInfoExListItem&gt;. All five strings start empty, so each entry writes five
        /// elements even when unset.
        /// </summary>
        [Serializable()]
        public class DeviceInfoListItem
        {
            public DeviceInfoListItem() : base()
            {
                _deviceID = "";
                _deviceKind = "";
                _nickname = "";
                _exName = "";
                _jpnSyllabary = "";
            }
            private string _deviceID;
            public string deviceID
            {
                get { return _deviceID; }
                set { _deviceID = value; }
            }
            private string _deviceKind;
            public string deviceKind
            {
                get { return _deviceKind; }
                set { _deviceKind = value; }
            }
            private string _nickname;
            public string nickname
            {
                get { return _nickname; }
                set { _nickname = value; }
            }
            private string _exName;
            public string exName
            {
                get { return _exName; }
                set { _exName = value; }
            }
            private string _jpnSyllabary;
            public string jpnSyllabary
            {
                get { return _jpnSyllabary; }
                set { _jpnSyllabary = value; }
            }
        }
        #endregion
        #region DialDigits
        /// <summary>
        /// Here callID is a bare string rather than a Call, so it is written as text directly under
        /// the root with no deviceID beside it.
        /// </summary>
        [Serializable()]
        public class DialDigits
        {
            public DialDigits() : base()
            {
                _callID = "";
                _digits = "";
            }
            private string _callID;
            public string callID
            {
                get { return _callID; }
                set { _callID = value; }
            }
            private string _digits;
            public string digits
            {
                get { return _digits; }
                set { _digits = value; }
            }
        }
        #endregion
        #region EmptyClass
        /// <summary>
        /// An instance writes as an empty element carrying whatever name the enclosing member gives
        /// it. RedirectionDeviceID relies on this, for example for &lt;notRequired/&gt;.
        /// </summary>
        [Serializable()]
        public class EmptyClass
        {
            public EmptyClass() : base()
            {
            }
        }
        #endregion
        #region Endpoint
        /// <summary>
        /// The endpoint carries only a deviceID string. ConnectionListItem is its only user in this
        /// file.
        /// </summary>
        [Serializable()]
        public class Endpoint
        {
            public Endpoint() : base()
            {
                _deviceID = "";
            }
            private string _deviceID;
            public string deviceID
            {
                get { return _deviceID; }
                set { _deviceID = value; }
            }
        }
        #endregion
        #region EstablishedEvent
        /// <summary>
        /// The established event defaults to localConnectionInfo connected and cause normal. All
        /// device and call members, including lastRedirectionDevice set to notRequired, are
        /// pre-filled.
        /// </summary>
        [Serializable()]
        public class EstablishedEvent
        {
            public EstablishedEvent() : base()
            {
                _monitorCrossRefID = "";
                _establishedConnection = new Call();
                _answeringDevice = new Device();
                _callingDevice = new Device();
                _calledDevice = new Device();
                _lastRedirectionDevice = new RedirectionDeviceID();
                _localConnectionInfo = LOCAL_CONNECTION_INFO.connected;
                _cause = CAUSE.normal;
                _networkCallingDevice = new Device();
                _networkCalledDevice = new Device();
                _associatedCallingDevice = new Device();
                _privateData = new PrivateData();
            }
            private string _monitorCrossRefID;
            public string monitorCrossRefID
            {
                get { return _monitorCrossRefID; }
                set { _monitorCrossRefID = value; }
            }
            private Call _establishedConnection;
            public Call establishedConnection
            {
                get { return _establishedConnection; }
                set { _establishedConnection = value; }
            }
            private Device _answeringDevice;
            public Device answeringDevice
            {
                get { return _answeringDevice; }
                set { _answeringDevice = value; }
            }
            private Device _callingDevice;
            public Device callingDevice
            {
                get { return _callingDevice; }
                set { _callingDevice = value; }
            }
            private Device _calledDevice;
            public Device calledDevice
            {
                get { return _calledDevice; }
                set { _calledDevice = value; }
            }
            private RedirectionDeviceID _lastRedirectionDevice;
            public RedirectionDeviceID lastRedirectionDevice
            {
                get { return _lastRedirectionDevice; }
                set { _lastRedirectionDevice = value; }
            }
            private LOCAL_CONNECTION_INFO _localConnectionInfo;
            public LOCAL_CONNECTION_INFO localConnectionInfo
            {
                get { return _localConnectionInfo; }
                set { _localConnectionInfo = value; }
            }
            private CAUSE _cause;
            public CAUSE cause
            {
                get { return _cause; }
                set { _cause = value; }
            }
            private Device _networkCallingDevice;
            public Device networkCallingDevice
            {
                get { return _networkCallingDevice; }
                set { _networkCallingDevice = value; }
            }
            private Device _networkCalledDevice;
            public Device networkCalledDevice
            {
                get { return _networkCalledDevice; }
                set { _networkCalledDevice = value; }
            }
            private Device _associatedCallingDevice;
            public Device associatedCallingDevice
            {
                get { return _associatedCallingDevice; }
                set { _associatedCallingDevice = value; }
            }
            private PrivateData _privateData;
            public PrivateData privateData
            {
                get { return _privateData; }
                set { _privateData = value; }
            }
        }
        #endregion
        #region FailedEvent
        /// <summary>
        /// The failed event has the same pre-filled layout as the established event, with
        /// failingDevice and failedConnection in place of the answering side.
        /// </summary>
        [Serializable()]
        public class FailedEvent
        {
            public FailedEvent() : base()
            {
                _monitorCrossRefID = "";
                _failedConnection = new Call();
                _failingDevice = new Device();
                _callingDevice = new Device();
                _calledDevice = new Device();
                _lastRedirectionDevice = new RedirectionDeviceID();
                // Defaults describe a busy failure: local state fail with cause busy.
                _localConnectionInfo = LOCAL_CONNECTION_INFO.fail;
                _cause = CAUSE.busy;
                _networkCallingDevice = new Device();
                _networkCalledDevice = new Device();
                _associatedCallingDevice = new Device();
                _privateData = new PrivateData();
            }
            private string _monitorCrossRefID;
            public string monitorCrossRefID
            {
                get { return _monitorCrossRefID; }
                set { _monitorCrossRefID = value; }
            }
            private Call _failedConnection;
            public Call failedConnection
            {
                get { return _failedConnection; }
                set { _failedConnection = value; }
            }
            private Device _failingDevice;
            public Device failingDevice
            {
                get { return _failingDevice; }
                set { _failingDevice = value; }
            }
            private Device _callingDevice;
            public Device callingDevice
            {
                get { return _callingDevice; }
                set { _callingDevice = value; }
            }
            private Device _calledDevice;
            public Device calledDevice
            {
                get { return _calledDevice; }
                set { _calledDevice = value; }
            }
            private RedirectionDeviceID _lastRedirectionDevice;
            public RedirectionDeviceID lastRedirectionDevice
            {
                get { return _lastRedirectionDevice; }
                set { _lastRedirectionDevice = value; }
            }
            private LOCAL_CONNECTION_INFO _localConnectionInfo;
            public LOCAL_CONNECTION_INFO localConnectionInfo
            {
                get { return _localConnectionInfo; }
                set { _localConnectionInfo = value; }
            }
            private CAUSE _cause;
            public CAUSE cause
            {
                get { return _cause; }
                set { _cause = value; }
            }
            private Device _networkCallingDevice;
            public Device networkCallingDevice
            {
                get { return _networkCallingDevice; }
                set { _networkCallingDevice = value; }
            }
            private Device _networkCalledDevice;
            public Device networkCalledDevice
            {
                get { return _networkCalledDevice; }
                set { _networkCalledDevice = value; }
            }
            private Device _associatedCallingDevice;
            public Device associatedCallingDevice
            {
                get { return _associatedCallingDevice; }
                set { _associatedCallingDevice = value; }
            }
            private PrivateData _privateData;
            public PrivateData privateData
            {
                get { return _privateData; }
                set { _privateData = value; }
            }
        }
        #endregion
        #region HeldEvent
        /// <summary>
        /// The held event defaults to localConnectionInfo hold and cause normal. heldConnection and
        /// holdingDevice are written empty until they are set.
        /// </summary>
        [Serializable()]
        public class HeldEvent
        {
            public HeldEvent() : base()
            {
                _monitorCrossRefID = "";
                _heldConnection = new Call();
                _holdingDevice = new Device();
                _localConnectionInfo = LOCAL_CONNECTION_INFO.hold;
                _cause = CAUSE.normal;
                _privateData = new PrivateData();
            }
            private string _monitorCrossRefID;
            public string monitorCrossRefID
            {
                get { return _monitorCrossRefID; }
                set { _monitorCrossRefID = value; }
            }
            private Call _heldConnection;
            public Call heldConnection
            {
                get { return _heldConnection; }
                set { _heldConnection = value; }
            }
            private Device _holdingDevice;
            public Device holdingDevice
            {
                get { return _holdingDevice; }
                set { _holdingDevice = value; }
            }
            private LOCAL_CONNECTION_INFO _localConnectionInfo;
            public LOCAL_CONNECTION_INFO localConnectionInfo
            {
                get { return _localConnectionInfo; }
                set { _localConnectionInfo = value; }
            }
            private CAUSE _cause;
            public CAUSE cause
            {
                get { return _cause; }
                set { _cause = value; }
            }
            private PrivateData _privateData;
            public PrivateData privateData
            {
                get { return _privateData; }
                set { _privateData = value; }
            }
        }
        #endregion
        #region HoldCall
        /// <summary>
        /// The hold request carries only the Call to hold.
        /// </summary>
        [Serializable()]
        public class HoldCall
        {
            public HoldCall() : base()
            {
                _callToBeHeld = new Call();
            }
            private Call _callToBeHeld;
            public Call callToBeHeld
            {
                get { return _callToBeHeld; }
                set { _callToBeHeld = value; }
            }
        }
        /// <summary>
        /// This response has no members and writes an empty root element.
        /// </summary>
        [Serializable()]
        public class HoldCallResponse
        {
            public HoldCallResponse() : base()
            {
            }
        }
        #endregion
        #region MakeCall
        /// <summary>
        /// In this request callingDevice is a plain string. In MakeCallResponse the element of the
        /// same name holds a Call with callID and deviceID children, so the two cannot share one
        /// type.
        /// </summary>
        [Serializable()]
        public class MakeCall
        {
            public MakeCall() : base()
            {
                _callingDevice = "";
                _calledDirectoryNumber = "";
                // doNotPrompt is the default request mode; set prompt explicitly to ask the device
                // to prompt.
                _autoOriginate = AUTO_ORIGINATE.doNotPrompt;
            }
            private string _callingDevice;
            public string callingDevice
            {
                get { return _callingDevice; }
                set { _callingDevice = value; }
            }
            private string _calledDirectoryNumber;
            public string calledDirectoryNumber
            {
                get { return _calledDirectoryNumber; }
                set { _calledDirectoryNumber = value; }
            }
            private AUTO_ORIGINATE _autoOriginate;
            public AUTO_ORIGINATE autoOriginate
            {
                get { return _autoOriginate; }
                set { _autoOriginate = value; }
            }
        }
        /// <summary>
        /// The response returns the new call reference inside &lt;callingDevice&gt;. The reference
        /// is pre-filled with empty strings until it is read from the XML or set.
        /// </summary>
        [Serializable()]
        public class MakeCallResponse
        {
            public MakeCallResponse() : base()
            {
                _callingDevice = new Call();
            }
            private Call _callingDevice;
            public Call callingDevice
            {
                get { return _callingDevice; }
                set { _callingDevice = value; }
            }
        }
        #endregion
        #region MonitorObject
        /// <summary>
        /// The monitored device is a bare string in &lt;deviceObject&gt;. MonitorStart and
        /// MonitorStatus both wrap it.
        /// </summary>
        [Serializable()]
        public class MonitorObject
        {
            public MonitorObject() : base()
            {
                _deviceObject = "";
            }
            private string _deviceObject;
            public string deviceObject
            {
                get { return _deviceObject; }
                set { _deviceObject = value; }
            }
        }
        #endregion
        #region MonitorStart
        /// <summary>
        /// The request wraps a MonitorObject. Its response supplies the monitorCrossRefID element
        /// that the event classes here also carry.
        /// </summary>
        [Serializable()]
        public class MonitorStart
        {
            public MonitorStart() : base()
            {
                _monitorObject = new MonitorObject();
            }
            private MonitorObject _monitorObject;
            public MonitorObject monitorObject
            {
                get { return _monitorObject; }
                set { _monitorObject = value; }
            }
        }
        /// <summary>
        /// monitorCrossRefID starts as "", so a response built without it still writes an empty
        /// element.
        /// </summary>
        [Serializable()]
        public class MonitorStartResponse
        {
            public MonitorStartResponse() : base()
            {
                _monitorCrossRefID = "";
            }
            private string _monitorCrossRefID;
            public string monitorCrossRefID
            {
                get { return _monitorCrossRefID; }
                set { _monitorCrossRefID = value; }
            }
        }
        #endregion
        #region MonitorStatus
        /// <summary>
        /// This has the same shape as MonitorStart, but serializes under the root
        /// &lt;MonitorStatus&gt;.
        /// </summary>
        [Serializable()]
        public class MonitorStatus
        {
            public MonitorStatus() : base()
            {
                _monitorObject = new MonitorObject();
            }
            private MonitorObject _monitorObject;
            public MonitorObject monitorObject
            {
                get { return _monitorObject; }
                set { _monitorObject = value; }
            }
        }
        /// <summary>
        /// The stop request carries only the cross-reference id string, starting empty.
        /// </summary>
        [Serializable()]
        public class MonitorStop
        {
            public MonitorStop() : base()
            {
                _monitorCrossRefID = "";

            }
            private string _monitorCrossRefID;
            public string monitorCrossRefID
            {
                get { return _monitorCrossRefID; }
                set { _monitorCrossRefID = value; }
            }
        }
        #endregion
        #region MsgPrivateData
        /// <summary>
        /// The property is named Folder, but through the rename it writes &lt;private&gt;, whose
        /// content is a MsgPrivate with folderPath, deleteTarget and recordingTrackNumber.
        /// </summary>
        [Serializable()]
        public class MsgPrivateData
        {
            public MsgPrivateData() : base()
            {
                _msgPrivate = new MsgPrivate();
            }
            private MsgPrivate _msgPrivate;
            [XmlElement(ElementName = "private")]
            public MsgPrivate Folder
            {
                get { return _msgPrivate; }
                set { _msgPrivate = value; }
            }
        }
        /// <summary>
        /// deleteTarget and recordingTrackNumber have no defaults and are left out of the XML until
        /// assigned, while folderPath always writes at least an empty element.
        /// </summary>
        [Serializable()]
        public class MsgPrivate
        {
            public MsgPrivate() : base()
            {
                _folderPath = "";
            }
            private string _folderPath;
            public string folderPath
            {
                get { return _folderPath; }
                set { _folderPath = value; }
            }
            private string _target;
            /// <summary>
            /// This is left out unless assigned. Setting it to "" writes an empty
            /// &lt;deleteTarget/&gt;.
            /// </summary>
            public string deleteTarget
            {
                get { return _target; }
                set { _target = value; }
            }
            private string _recordingTrackNumber;
            public string recordingTrackNumber
            {
                get { return _recordingTrackNumber; }
                set { _recordingTrackNumber = value; }
            }
        }
        #endregion
        #region NetworkReachedEvent
        /// <summary>
        /// The network-reached event defaults to cause normal. Unlike the delivered and established
        /// events, it has no localConnectionInfo member.
        /// </summary>
        [Serializable()]
        public class NetworkReachedEvent
        {
            public NetworkReachedEvent() : base()
            {
                _monitorCrossRefID = "";
                _outboundConnection = new Call();
                _networkInterfaceUsed = new Device();
                _callingDevice = new Device();
                _calledDevice = new Device();
                _lastRedirectionDevice = new RedirectionDeviceID();
                _cause = CAUSE.normal;
                _privateData = new PrivateData();
            }
            private string _monitorCrossRefID;
            public string monitorCrossRefID
            {
                get { return _monitorCrossRefID; }
                set { _monitorCrossRefID = value; }
            }
            private Call _outboundConnection;
            public Call outboundConnection
            {
                get { return _outboundConnection; }
                set { _outboundConnection = value; }
            }
            private Device _networkInterfaceUsed;
            public Device networkInterfaceUsed
            {
                get { return _networkInterfaceUsed; }
                set { _networkInterfaceUsed = value; }
            }
            private Device _callingDevice;
            public Device callingDevice
            {
                get { return _callingDevice; }
                set { _callingDevice = value; }
            }
            private Device _calledDevice;
            public Device calledDevice
            {
                get { return _calledDevice; }
                set { _calledDevice = value; }
            }
            private RedirectionDeviceID _lastRedirectionDevice;
            public RedirectionDeviceID lastRedirectionDevice
            {
                get { return _lastRedirectionDevice; }
                set { _lastRedirectionDevice = value; }
            }
            private CAUSE _cause;
            public CAUSE cause
            {
                get { return _cause; }
                set { _cause = value; }
            }
            private PrivateData _privateData;
            public PrivateData privateData
            {
                get { return _privateData; }
                set { _privateData = value; }
            }
        }
        #endregion
        #region NonXsiTextWriter
        /// <summary>
        /// XmlTextWriter that drops the xmlns:xsd and xmlns:xsi declarations XmlSerializer adds to
        /// the root element, so messages carry only their own namespaces. Other attributes pass
        /// through unchanged.
        /// </summary>
        public class NonXsiTextWriter : XmlTextWriter
        {
            /// <summary>
            /// _skip would already be false by default. Each constructor still sets it, so all
            /// three start with no attribute being suppressed.
            /// </summary>
            public NonXsiTextWriter(System.IO.TextWriter w) : base(w)
            {
                _skip = false;
            }
            public NonXsiTextWriter(Stream w, Encoding encoding) : base(w, encoding)
            {
                _skip = false;
            }
            /// <summary>
            /// The base constructor opens the named file for writing, so serialized output goes
            /// straight to disk.
            /// </summary>
            public NonXsiTextWriter(string filename, Encoding encoding) : base(filename, encoding)
            {
                _skip = false;
            }
            /// <summary>
            /// True between the start and the end of a suppressed attribute. While it is set, the
            /// attribute's value text is swallowed.
            /// </summary>
            bool _skip;
            /// <summary>
            /// ns is not consulted, so the match is on prefix and local name alone. An attribute
            /// whose own prefix is xsi, such as xsi:nil, has prefix "xsi" rather than "xmlns" and
            /// still reaches the base writer.
            /// </summary>
            public override void WriteStartAttribute(string prefix, string localName, string ns)
            {
                // Only the xsd and xsi prefix declarations are matched. A null prefix, or any
                // other xmlns prefix, is written normally.
                if (((prefix == "xmlns")
                             && ((localName == "xsd") || (localName == "xsi"))))
                {
                    // The base start is not called, so the matching WriteEndAttribute must not
                    // call the base end either; that is why the flag is needed.
                    _skip = true;
                }
                else
                {
                    // All other attributes, including a plain xmlns default namespace with a null
                    // prefix, are started normally.
                    base.WriteStartAttribute(prefix, localName, ns);
                }
            }
            /// <summary>
            /// Every string write is suppressed while _skip is set. This relies on the serializer
            /// writing a namespace attribute's value only through WriteString between the start and
            /// end calls.
            /// </summary>
            public override void WriteString(string text)
            {
                if (!_skip)
                {
                    // Outside a suppressed attribute, element text and other attribute values pass
                    // through to the base writer untouched.
                    base.WriteString(text);
                }
            }
            /// <summary>
            /// This pairs with WriteStartAttribute. A suppressed attribute ends by only clearing
            /// the flag, because the base writer never saw its start; any other attribute is closed
            /// by the base.
            /// </summary>
            public override void WriteEndAttribute()
            {
                // Clearing here re-enables output for the next attribute or for element text.
                if (_skip)
                {
                    _skip = false;
                }
                else
                {
                    base.WriteEndAttribute();
                }
            }
        }
        #endregion
        #region OriginatedEvent
        /// <summary>
        /// The originated event pre-fills originatedConnection, callingDevice, calledDevice and
        /// privateData.
        /// </summary>
        [Serializable()]
        public class OriginatedEvent
        {
            public OriginatedEvent() : base()
            {
                _monitorCrossRefID = "";
                _originatedConnection = new Call();
                _callingDevice = new Device();
                _calledDevice = new Device();
                _localConnectionInfo = LOCAL_CONNECTION_INFO.connected;
                // Defaults describe an outgoing call: connected state caused by makeCall.
                _cause = CAUSE.makeCall;
                _privateData = new PrivateData();
            }
            private string _monitorCrossRefID;
            public string monitorCrossRefID
            {
                get { return _monitorCrossRefID; }
                set { _monitorCrossRefID = value; }
            }
            private Call _originatedConnection;
            public Call originatedConnection
            {
                get { return _originatedConnection; }
                set { _originatedConnection = value; }
            }
            private Device _callingDevice;
            public Device callingDevice
            {
                get { return _callingDevice; }
                set { _callingDevice = value; }
            }
            private Device _calledDevice;
            public Device calledDevice
            {
                get { return _calledDevice; }
                set { _calledDevice = value; }
            }
            private LOCAL_CONNECTION_INFO _localConnectionInfo;
            public LOCAL_CONNECTION_INFO localConnectionInfo
            {
                get { return _localConnectionInfo; }
                set { _localConnectionInfo = value; }
            }
            private CAUSE _cause;
            public CAUSE cause
            {
                get { return _cause; }
                set { _cause = value; }
            }
            private PrivateData _privateData;
            public PrivateData privateData
            {
                get { return _privateData; }
                set { _privateData = value; }
            }
        }
        #endregion
        #region PlayMessage
        /// <summary>
        /// The play request names the message, the connection to play it over, and a privateData
        /// block. That block always writes &lt;private&gt;&lt;folderPath/&gt;&lt;/private&gt;.
        /// </summary>
        [Serializable()]
        public class PlayMessage
        {
            public PlayMessage() : base()
            {
                _msgToBePlayed = "";
                _overConnection = new Call();
                _privateData = new MsgPrivateData();
            }
            private string _msgToBePlayed;
            public string messageToBePlayed
            {
                get { return _msgToBePlayed; }
                set { _msgToBePlayed = value; }
            }
            private Call _overConnection;
            public Call overConnection
            {
                get { return _overConnection; }
                set { _overConnection = value; }
            }
            private MsgPrivateData _privateData;
            public MsgPrivateData privateData
            {
                get { return _privateData; }
                set { _privateData = value; }
            }
        }
        /// <summary>
        /// Root element is "PlayEvent", not the class name, so messages named PlayEvent deserialize
        /// into this type.
        /// </summary>
        [Serializable()]
        [XmlRoot(ElementName = "PlayEvent")]
        public class PlayMessageEvent
        {
            /// <summary>
            /// The event carries only the cross-reference id and the connection, both pre-filled.
            /// </summary>
            public PlayMessageEvent() : base()
            {
                _monitorCrossRefID = "";
                _connection = new Call();
            }
            private string _monitorCrossRefID;
            public string monitorCrossRefID
            {
                get { return _monitorCrossRefID; }
                set { _monitorCrossRefID = value; }
            }
            private Call _connection;
            public Call connection
            {
                get { return _connection; }
                set { _connection = value; }
            }
        }
        /// <summary>
        /// This response has no members and writes an empty root element.
        /// </summary>
        [Serializable()]
        public class PlayMessageResponse
        {
            public PlayMessageResponse() : base()
            {
            }
        }
        #endregion
        #region Private
        /// <summary>
        /// This is the innermost element of PrivateData. keyNumber starts as "", so
        /// &lt;keyNumber/&gt; is always written.
        /// </summary>
        [Serializable()]
        public class Private
        {
            public Private() : base()
            {
                _keyNumber = "";
            }
            private string _keyNumber;
            public string keyNumber
            {
                get { return _keyNumber; }
                set { _keyNumber = value; }
            }
        }
        #endregion
        #region PrivateData
        /// <summary>
        /// PrivateData is used by the call events. Message-related classes use MsgPrivateData
        /// instead, which nests a different private block.
        /// </summary>
        [Serializable()]
        public class PrivateData
        {
            public PrivateData() : base()
            {
                _private = new Private();
            }
            private Private _private;
            public Private @private
            {
                get { return _private; }
                set { _private = value; }
            }
        }
        #endregion
        #region PrivateEvent
        /// <summary>
        /// Event wrapper whose privateData carries a deleted-message notice nested as
        /// privateData/private/deletedEvent.
        /// </summary>
        [Serializable()]
        public class PrivateEvent
        {
            /// <summary>
            /// The pre-filled chain writes privateData/private/deletedEvent with message, cause
            /// normal and folderPath even when nothing is set.
            /// </summary>
            public PrivateEvent() : base()
            {
                _privateData = new DeletedEventPrivateData();
            }
            private DeletedEventPrivateData _privateData;
            public DeletedEventPrivateData privateData
            {
                get { return _privateData; }
                set { _privateData = value; }
            }
        }
        #endregion
        #region RecordEvent
        /// <summary>
        /// The record event carries the resulting message name as a string, cause normal, and a
        /// MsgPrivateData block.
        /// </summary>
        [Serializable()]
        public class RecordEvent
        {
            public RecordEvent() : base()
            {
                _monitorCrossRefID = "";
                _connection = new Call();
                _message = "";
                _cause = CAUSE.normal;
                _privateData = new MsgPrivateData();
            }
            private string _monitorCrossRefID;
            public string monitorCrossRefID
            {
                get { return _monitorCrossRefID; }
                set { _monitorCrossRefID = value; }
            }
            private Call _connection;
            public Call connection
            {
                get { return _connection; }
                set { _connection = value; }
            }
            private string _message;
            public string message
            {
                get { return _message; }
                set { _message = value; }
            }
            private CAUSE _cause;
            public CAUSE cause
            {
                get { return _cause; }
                set { _cause = value; }
            }
            private MsgPrivateData _privateData;
            public MsgPrivateData privateData
            {
                get { return _privateData; }
                set { _privateData = value; }
            }
        }
        #endregion
        #region RecordMessage
        /// <summary>
        /// The XmlRoot name here equals the class name, so the root element is
        /// &lt;RecordMessage&gt; either way.
        /// </summary>
        [Serializable()]
        [XmlRoot(ElementName = "RecordMessage")]
        public class RecordMessage
        {
            public RecordMessage() : base()
            {
                _callToBeRecorded = new Call();
            }
            private Call _callToBeRecorded;
            public Call callToBeRecorded
            {
                get { return _callToBeRecorded; }
                set { _callToBeRecorded = value; }
            }
        }
        /// <summary>
        /// The response carries resultingMsg, pre-filled with "", and a privateData block.
        /// </summary>
        [Serializable()]
        public class RecordMessageResponse
        {
            public RecordMessageResponse() : base()
            {
                _privateData = new MsgPrivateData();
                _resultingMsg = "";
            }
            private MsgPrivateData _privateData;
            public MsgPrivateData privateData
            {
                get { return _privateData; }
                set { _privateData = value; }
            }
            private string _resultingMsg;
            public string resultingMsg
            {
                get { return _resultingMsg; }
                set { _resultingMsg = value; }
            }
        }
        #endregion
        #region RedirectionDeviceID
        /// <summary>
        /// CSTA choice element. Exactly one of the five child elements is written, and
        /// ItemElementType selects which.
        /// </summary>
        [Serializable()]
        public class RedirectionDeviceID
        {
            /// <summary>
            /// Item and ItemElementType are set as a pair. Example: Item = "201" with
            /// ItemElementType = numberDialed writes
            /// &lt;lastRedirectionDevice&gt;&lt;numberDialed&gt;201&lt;/numberDialed&gt;&lt;/lastRedirectionDevice&gt;,
            /// while the default pair writes &lt;notRequired/&gt;.
            /// </summary>
            public RedirectionDeviceID() : base()
            {
                itemField = new EmptyClass();
                itemElementTypeField = LAST_REDIRECTION_DEVICE.notRequired;
            }
            private object itemField;
            private LAST_REDIRECTION_DEVICE itemElementTypeField;
            /// <summary>
            /// Item's runtime type must match the chosen element: a string for numberDialed, and an
            /// EmptyClass for the other four. A mismatch makes XmlSerializer throw.
            /// </summary>
            [XmlElement("notSpecified", typeof(EmptyClass))]
            [XmlElement("restricted", typeof(EmptyClass))]
            [XmlElement("numberDialed", typeof(string))]
            [XmlElement("notRequired", typeof(EmptyClass))]
            [XmlElement("notKnown", typeof(EmptyClass))]
            [XmlChoiceIdentifier("ItemElementType")]
            public object Item
            {
                get { return itemField; }
                set { itemField = value; }
            }
            /// <summary>
            /// XmlIgnore hides the selector itself; the serializer uses it only to pick Item's
            /// element name. LAST_REDIRECTION_DEVICE member names must stay equal to the element
            /// names above.
            /// </summary>
            [XmlIgnore()]
            public LAST_REDIRECTION_DEVICE ItemElementType
            {
                get { return itemElementTypeField; }
                set { itemElementTypeField = value; }
            }
        }
        #endregion
        #region ResumeRecording
        /// <summary>
        /// Serialized under the root "Resume" rather than "ResumeRecording".
        /// </summary>
        [Serializable()]
        [XmlRoot(ElementName = "Resume")]
        public class ResumeRecording
        {
            /// <summary>
            /// The request carries the connection and a privateData block. Both are pre-filled, so
            /// the folderPath element is present even when empty.
            /// </summary>
            public ResumeRecording() : base()
            {
                _connection = new Call();
                _privateData = new MsgPrivateData();
            }
            private Call _connection;
            public Call connection
            {
                get { return _connection; }
                set { _connection = value; }
            }
            private MsgPrivateData _privateData;
            public MsgPrivateData privateData
            {
                get { return _privateData; }
                set { _privateData = value; }
            }
        }
        /// <summary>
        /// This response keeps its class name as root, &lt;ResumeResponse&gt;, even though the
        /// request root is renamed to &lt;Resume&gt;.
        /// </summary>
        [Serializable()]
        public class ResumeResponse
        {
            public ResumeResponse() : base()
            {
                _privateData = new MsgPrivateData();
            }
            private MsgPrivateData _privateData;
            public MsgPrivateData privateData
            {
                get { return _privateData; }
                set { _privateData = value; }
            }
        }
        #endregion
        #region RetrieveCall
        /// <summary>
        /// The retrieve request carries only the Call to retrieve.
        /// </summary>
        [Serializable()]
        public class RetrieveCall
        {
            public RetrieveCall() : base()
            {
                _callToBeRetrieved = new Call();
            }
            private Call _callToBeRetrieved;
            public Call callToBeRetrieved
            {
                get { return _callToBeRetrieved; }
                set { _callToBeRetrieved = value; }
            }
        }
        [Serializable()]
        public class RetrieveCallResponse
        {
            public RetrieveCallResponse() : base()
            {
            }
        }
        #endregion
        #region RetrievedEvent
        /// <summary>
        /// The retrieved event defaults to localConnectionInfo connected. calledDevice and
        /// retrievingDevice start with empty identifiers.
        /// </summary>
        [Serializable()]
        public class RetrievedEvent
        {
            public RetrievedEvent() : base()
            {
                _monitorCrossRefID = "";
                _retrievedConnection = new Call();
                _retrievingDevice = new Device();
                _calledDevice = new Device();
                _localConnectionInfo = LOCAL_CONNECTION_INFO.connected;
                // Default cause is recall, matching a held call coming back.
                _cause = CAUSE.recall;
                _privateData = new PrivateData();
            }
            private string _monitorCrossRefID;
            public string monitorCrossRefID
            {
                get { return _monitorCrossRefID; }
                set { _monitorCrossRefID = value; }
            }
            private Call _retrievedConnection;
            public Call retrievedConnection
            {
                get { return _retrievedConnection; }
                set { _retrievedConnection = value; }
            }
            private Device _retrievingDevice;
            public Device retrievingDevice
            {
                get { return _retrievingDevice; }
                set { _retrievingDevice = value; }
            }
            private Device _calledDevice;
            public Device calledDevice
            {
                get { return _calledDevice; }
                set { _calledDevice = value; }
            }
            private LOCAL_CONNECTION_INFO _localConnectionInfo;
            public LOCAL_CONNECTION_INFO localConnectionInfo
            {
                get { return _localConnectionInfo; }
                set { _localConnectionInfo = value; }
            }
            private CAUSE _cause;
            public CAUSE cause
            {
                get { return _cause; }
                set { _cause = value; }
            }
            private PrivateData _privateData;
            public PrivateData privateData
            {
                get { return _privateData; }
                set { _privateData = value; }
            }
        }
        #endregion
        #region SendUserInformation
        /// <summary>
        /// The send request pre-fills existingCall and userData. The destination address in
        /// privateData is written only after it is set.
        /// </summary>
        [Serializable()]
        public class SendUserInformation
        {
            public SendUserInformation() : base()
            {
                _existingCall = new Call();
                // A fresh UserData has a null Item, so userData is written as an empty element
                // until its text is assigned.
                _userData = new UserData();
            }
            private Call _existingCall;
            public Call existingCall
            {
                get { return _existingCall; }
                set { _existingCall = value; }
            }
            private UserData _userData;
            public UserData userData
            {
                get { return _userData; }
                set { _userData = value; }
            }
            /// <summary>
            /// No default, so the privateData element with the destination address is written only
            /// when assigned.
            /// </summary>
            private SendUserPrivateData _privateData;
            public SendUserPrivateData privateData
            {
                get { return _privateData; }
                set { _privateData = value; }
            }
        }
        [Serializable()]
        public class SendUserInformationResponse
        {
            public SendUserInformationResponse() : base()
            {
            }
        }
        #endregion
        #region SendUserPrivate
        /// <summary>
        /// destinationAddressInfo starts as IPV4 with an empty address, so an assigned privateData
        /// always writes an addressType.
        /// </summary>
        [Serializable()]
        public class SendUserPrivate
        {
            public SendUserPrivate() : base()
            {
                _destAddressInfo = new AddressInfo();
            }
            private AddressInfo _destAddressInfo;
            public AddressInfo destinationAddressInfo
            {
                get { return _destAddressInfo; }
                set { _destAddressInfo = value; }
            }
        }
        #endregion
        #region SendUserPrivateData
        /// <summary>
        /// This gives the path privateData/private/destinationAddressInfo under
        /// SendUserInformation.
        /// </summary>
        [Serializable()]
        public class SendUserPrivateData
        {
            public SendUserPrivateData() : base()
            {
                _destInfo = new SendUserPrivate();
            }
            private SendUserPrivate _destInfo;
            [XmlElement(ElementName = "private")]
            public SendUserPrivate DestInfo
            {
                get { return _destInfo; }
                set { _destInfo = value; }
            }
        }
        #endregion
        #region SingleStepConferenceCall
        /// <summary>
        /// active is also the zero value of PARTICIPATION_TYPE, so this assignment matches what the
        /// field would hold without it. It keeps the default visible here.
        /// </summary>
        [Serializable()]
        public class SingleStepConferenceCall
        {
            public SingleStepConferenceCall() : base()
            {
                _activeCall = new Call();
                _deviceToJoin = "";
                _participationType = PARTICIPATION_TYPE.active;
            }
            private Call _activeCall;
            public Call activeCall
            {
                get { return _activeCall; }
                set { _activeCall = value; }
            }
            private string _deviceToJoin;
            public string deviceToJoin
            {
                get { return _deviceToJoin; }
                set { _deviceToJoin = value; }
            }
            private PARTICIPATION_TYPE _participationType;
            public PARTICIPATION_TYPE participationType
            {
                get { return _participationType; }
                set { _participationType = value; }
            }
        }
        #endregion
        #region SingleStepTransferCall
        [Serializable()]
        public class SingleStepTransferCall
        {
            /// <summary>
            /// Only activeCall and transferredTo are pre-filled.
            /// </summary>
            public SingleStepTransferCall() : base()
            {
                _activeCall = new Call();
                _transferredTo = "";
            }
            private Call _activeCall;
            public Call activeCall
            {
                get { return _activeCall; }
                set { _activeCall = value; }
            }
            private string _transferredTo;
            public string transferredTo
            {
                get { return _transferredTo; }
                set { _transferredTo = value; }
            }
            /// <summary>
            /// _reason is never initialized, so it starts as CAUSE.blocked, the first enum member,
            /// and is always written as that unless set.
            /// </summary>
            private CAUSE _reason;
            public CAUSE reason
            {
                get { return _reason; }
                set { _reason = value; }
            }
        }
        /// <summary>
        /// The response returns the new Call reference in transferredCall, pre-filled with empty
        /// strings.
        /// </summary>
        [Serializable()]
        public class SingleStepTransferCallResponse
        {
            public SingleStepTransferCallResponse() : base()
            {
                _transferredCall = new Call();
            }
            private Call _transferredCall;
            public Call transferredCall
            {
                get { return _transferredCall; }
                set { _transferredCall = value; }
            }
        }
        #endregion
        #region Suspend
        /// <summary>
        /// Root element name is "Suspend", which is what incoming messages with that root map to.
        /// </summary>
        [Serializable()]
        [XmlRoot(ElementName="Suspend")]
        public class SuspendRecording
        {
            /// <summary>
            /// The request carries the connection to suspend and a privateData block, both
            /// pre-filled.
            /// </summary>
            public SuspendRecording() : base()
            {
                _connection = new Call();
                _privateData = new MsgPrivateData();
            }
            private Call _connection;
            public Call connection
            {
                get { return _connection; }
                set { _connection = value; }
            }
            private MsgPrivateData _privateData;
            public MsgPrivateData privateData
            {
                get { return _privateData; }
                set { _privateData = value; }
            }
        }
        #endregion
        #region SuspendEvent
        [Serializable()]
        public class SuspendRecordEvent
        {
            /// <summary>
            /// This has no XmlRoot, so the root element is the class name
            /// &lt;SuspendRecordEvent&gt;. The cause defaults to normal.
            /// </summary>
            public SuspendRecordEvent() : base()
            {
                _monitorCrossRefID = "";
                _connection = new Call();
                _cause = CAUSE.normal;
                _privateData = new MsgPrivateData();
            }
            private string _monitorCrossRefID;
            public string monitorCrossRefID
            {
                get { return _monitorCrossRefID; }
                set { _monitorCrossRefID = value; }
            }
            private Call _connection;
            public Call connection
            {
                get { return _connection; }
                set { _connection = value; }
            }
            private CAUSE _cause;
            public CAUSE cause
            {
                get { return _cause; }
                set { _cause = value; }
            }
            private MsgPrivateData _privateData;
            public MsgPrivateData privateData
            {
                get { return _privateData; }
                set { _privateData = value; }
            }
        }
        #endregion
        #region SuspendResponse
        /// <summary>
        /// The response carries only a privateData block, pre-filled with an empty folderPath.
        /// </summary>
        [Serializable()]
        public class SuspendResponse
        {
            public SuspendResponse() : base()
            {
                _privateData = new MsgPrivateData();
            }
            private MsgPrivateData _privateData;
            public MsgPrivateData privateData
            {
                get { return _privateData; }
                set { _privateData = value; }
            }
        }
        #endregion
        #region TransferredEvent
        [Serializable()]
        public class TransferredEvent
        {
            /// <summary>
            /// transferredConnections starts as an empty list, which writes an empty wrapper.
            /// Entries are ConnectionListItem objects, one per moved connection.
            /// </summary>
            public TransferredEvent() : base()
            {
                _monitorCrossRefID = "";
                _primaryOldCall = new Call();
                _transferringDevice = new Device();
                _transferredToDevice = new Device();
                _transferredConnections = new ArrayList();
                // Defaults describe a single-step transfer. transferredConnections serializes like
                // ConferencedEvent.conferenceConnections.
                _cause = CAUSE.singleStepTransfer;
                _privateData = new PrivateData();
            }
            private string _monitorCrossRefID;
            public string monitorCrossRefID
            {
                get { return _monitorCrossRefID; }
                set { _monitorCrossRefID = value; }
            }
            private Call _primaryOldCall;
            public Call primaryOldCall
            {
                get { return _primaryOldCall; }
                set { _primaryOldCall = value; }
            }
            private Device _transferringDevice;
            public Device transferringDevice
            {
                get { return _transferringDevice; }
                set { _transferringDevice = value; }
            }
            private Device _transferredToDevice;
            public Device transferredToDevice
            {
                get { return _transferredToDevice; }
                set { _transferredToDevice = value; }
            }
            private ArrayList _transferredConnections;
            /// <summary>
            /// Without a name, the wrapper takes the property name, so the XML reads
            /// &lt;transferredConnections&gt;&lt;connectionListItem&gt;…&lt;/connectionListItem&gt;&lt;/transferredConnections&gt;.
            /// </summary>
            [XmlArray]
            [XmlArrayItem("connectionListItem", typeof(ConnectionListItem), IsNullable = true)]
            public ArrayList transferredConnections
            {
                get { return _transferredConnections; }
                set { _transferredConnections = value; }
            }
            private CAUSE _cause;
            public CAUSE cause
            {
                get { return _cause; }
                set { _cause = value; }
            }
            private PrivateData _privateData;
            public PrivateData privateData
            {
                get { return _privateData; }
                set { _privateData = value; }
            }
        }
        #endregion
        #region UserData
        /// <summary>
        /// Item stays null by default, so an unset UserData serializes as an empty
        /// &lt;userData/&gt; with no &lt;string&gt; child.
        /// </summary>
        [Serializable()]
        public class UserData
        {
            /// <summary>
            /// There is nothing to initialize: the single Item string is the whole payload.
            /// </summary>
            public UserData() : base()
            {
            }
            private string itemField;
            /// <summary>
            /// The child element is literally named "string", and DataType pins it to xs:string.
            /// </summary>
            [XmlElement(ElementName = "string", DataType = "string")]
            public string Item
            {
                get { return itemField; }
                set { itemField = value; }
            }
        }
        #endregion
        #region UserPrivate
        [Serializable()]
        public class UserPrivate
        {
            /// <summary>
            /// Field is not pre-filled, so a new UserPrivate writes an empty element with no
            /// children.
            /// </summary>
            public UserPrivate() : base()
            {
            }

            /// <summary>
            /// No default, so the &lt;private&gt; child is written only after Field is assigned.
            /// </summary>
            private UserPrivateField _field;
            /// <summary>
            /// The rename is needed because the property is called Field, while the XML expects
            /// &lt;private&gt;.
            /// </summary>
            [XmlElement(ElementName = "private")]
            public UserPrivateField Field
            {
                get { return _field; }
                set { _field = value; }
            }
        }
        #endregion
        #region UserPrivateField
        [Serializable()]
        public class UserPrivateField
        {
            public UserPrivateField() : base()
            {
                // The nested AddressInfo starts as IPV4 with an empty address, so an assigned
                // Field writes a complete addressInfo block.
                _addressInfo = new AddressInfo();
            }

            private AddressInfo _addressInfo;
            public AddressInfo addressInfo
            {
                get { return _addressInfo; }
                set { _addressInfo = value; }
            }
        }
        #endregion
        #endregion
        #region - enumerations
        /// <summary>
        /// Enum names are written as element text, so NetBIOS, IPV4 and IPV6 must keep this exact
        /// spelling and case.
        /// </summary>
        public enum ADDRESS_TYPE
        {
            /// <summary>
            /// NetBIOS has value 0, so an AddressInfo field that no constructor touched would hold
            /// NetBIOS. AddressInfo's constructor avoids that by choosing IPV4.
            /// </summary>
            NetBIOS,
            IPV4,
            IPV6
        }
        /// <summary>
        /// prompt has value 0 and would be the value of an uninitialized field. MakeCall overrides
        /// it with doNotPrompt.
        /// </summary>
        public enum AUTO_ORIGINATE
        {
            prompt,
            doNotPrompt
        }
        /// <summary>
        /// XmlSerializer writes and reads these by name. Reordering them is harmless on the wire,
        /// but renaming one changes the accepted value. An uninitialized CAUSE field takes the
        /// first member, blocked.
        /// </summary>
        public enum CAUSE
        {
            /// <summary>
            /// blocked is value 0. An unassigned CAUSE field, as in SingleStepTransferCall.reason,
            /// is therefore written as &lt;reason&gt;blocked&lt;/reason&gt;.
            /// </summary>
            blocked,
            busy,
            conference,
            makeCall,
            networkSignal,
            newCall,
            normal,
            normalClearing,
            recall,
            redirected,
            singleStepConference,
            singleStepTransfer,
            transfer,
            consultation,
            voiceMail
        }
        /// <summary>
        /// No member of any class here is of this type, so its names never reach the XML through
        /// these classes.
        /// </summary>
        public enum ERRORS
        {
            CLIENT_CONNECTED,
            CLIENT_DISCONNECTED,
            CLIENT_SOCKET_ERROR,
            SERVER_SOCKET_ERROR,
            /// <summary>
            /// The trailing comma after OTHER is allowed by C# and adds no member. OTHER is value
            /// 4.
            /// </summary>
            OTHER,
        }
        /// <summary>
        /// Member names double as element names for RedirectionDeviceID.Item, so each name must
        /// match one of its five XmlElement names exactly. notKnown is the zero value, but the
        /// constructor chooses notRequired.
        /// </summary>
        public enum LAST_REDIRECTION_DEVICE
        {
            notKnown,
            notRequired,
            notSpecified,
            numberDialed,
            restricted
        }
        /// <summary>
        /// As element text these appear as alerting, connected and so on. The zero value, alerting,
        /// is also what DeliveredEvent sets explicitly.
        /// </summary>
        public enum LOCAL_CONNECTION_INFO
        {
            alerting,
            connected,
            fail,
            hold,
            initiated,
            /// <summary>
            /// The @ prefix is needed only in C#. Enum.ToString and XmlSerializer both see the name
            /// null.
            /// </summary>
            @null,
            queued
        }
        /// <summary>
        /// No member of any class here uses this enum. Its upper-case names would be written
        /// exactly as declared if it were serialized.
        /// </summary>
        public enum MONITOR_STATUS
        {
            CONFERENCE,
            CONNECTED,
            DISCONNECTED,
            HOLD,
            ONHOOK,
            INCOMING,
            OUTGOING,
            RECALL,
            VIDEO
        }
        /// <summary>
        /// Read by name through Enum.Parse in CSTAErrorCode.Opcode, so member names must match the
        /// error strings exactly. unknown is the fallback when a string is absent or does not
        /// parse.
        /// </summary>
        public enum OPERATION
        {
                /// <summary>
                /// incorrectMsgState is value 0, so default(OPERATION) and an unset OPERATION field
                /// mean incorrectMsgState, not unknown.
                /// </summary>
                incorrectMsgState,
                internalError,
                invalidActiveConnectionState,
                invalidCallID,
                invalidCallingDeviceID,
                invalidDeviceID,
                invalidFile,
                invalidMonitorObject,
                invalidMsgID,
                invalidObjectState,
                invalidDeviceState,
                invalidLoginMode,
                invalidTrackNumber,
                msgAutomaticallyStopped,
                msgStopped,
                msgSuspended,
                networkError,
                networkOutOfService,
                notAbleToRecord,
                notAbleToResume,
                recordingTrackBufferLimitExceeded,
                requestIncompatibleWithLoginMode,
                /// <summary>
                /// The underscore is part of the name Enum.Parse must match in the error text.
                /// </summary>
                sendUserInformation_destinationDeviceOutOfService,
                /// <summary>
                /// unknown is the last member, value 23, and the text "23" parses to it. Adding a
                /// member before it shifts its number, which changes what numeric error text maps
                /// to but not what names map to.
                /// </summary>
                unknown
        }
        /// <summary>
        /// Steps of the receive scan, in order: find "&lt;?", then the root "&lt;", then the space
        /// after the root name, then the closing "&gt;". ClientData.Reset returns to the first
        /// step.
        /// </summary>
        public enum PARSE_STATES
        {
            /// <summary>
            /// Values run 0 to 3 in scan order. WAIT_FOR_START_OF_VERSION is the zero value, so it
            /// is also what an uninitialized PARSE_STATES field holds.
            /// </summary>
            WAIT_FOR_START_OF_VERSION,
            WAIT_FOR_START_OF_CLASS,
            WAIT_FOR_END_OF_CLASS_NAME,
            WAIT_FOR_END_OF_CLASS
        }
        /// <summary>
        /// active is the zero value, so SingleStepConferenceCall's explicit default is the same as
        /// an unset field.
        /// </summary>
        public enum PARTICIPATION_TYPE
        {
            active,
            none,
            silent
        }
        /// <summary>
        /// Same names as the state-incompatibility cases in CSTAErrorCode.Opcode's setter, except
        /// that invalidActiveConnectionState is handled there and is absent here.
        /// </summary>
        public enum STATE_ERRORS
        {
            /// <summary>
            /// msgStopped appears in this enum, while Opcode's setter writes OPERATION.msgStopped
            /// to privateErrorCode. Membership here does not decide which element a code is written
            /// to.
            /// </summary>
            incorrectMsgState,
            msgStopped,
            msgSuspended,
            notAbleToResume
        }
        #endregion
    }
}
