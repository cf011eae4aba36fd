/*
 * Builds each outgoing protocol message as one XML element in a string. ADMIN elements carry
 * administrative commands and their responses, DEBUG elements carry debug commands and responses,
 * and CALL_RECORD elements report call and agent events, with a TYPE attribute naming the event.
 * Every builder takes the same steps: open an XmlTextWriter over a StringWriter, write one start
 * element, add attributes in a fixed order, end the element, close the writer, and return the
 * text. No XML declaration is written because WriteStartDocument is never called. The class holds
 * no fields, so calls do not affect each other.
 */
using System;
using System.Collections.Specialized;
using System.IO;
using System.Xml;

namespace AcdCommon {
	public class AcdMessageWriter {
		// Writes serialized commands and messages
		public const string DATE_FORMAT = "MM dd yyyy HH mm ss";

		public AcdMessageWriter() {
			// Nothing to do
		}

		/// <summary>
		/// Produces a bare ADMIN element with a single COMMAND attribute; for example, cmd "CLEAR"
		/// yields &lt;ADMIN COMMAND="CLEAR" /&gt;. The return type is object, but the value is the
		/// StringWriter text, so the fixed-command wrappers below convert it back to string.
		/// </summary>
		public object WriteAdminCommand(string cmd) {
			StringWriter sw = new StringWriter();
			XmlTextWriter xtw = new XmlTextWriter(sw);
			// Write the outer ADMIN element
			xtw.WriteStartElement("ADMIN");
			// Write the attribute of the command
			xtw.WriteAttributeString("COMMAND", cmd);
			// Write the end of the ADMIN element
			xtw.WriteEndElement();
			// Close the writer
			xtw.Close();
			// The text is read only after Close, because Close flushes the XML writer and finishes
			// the element. StringWriter still returns its contents after it has been closed.
			return sw.ToString();
		}

		public string WriteAdminClear() {
			// Each fixed admin-command wrapper passes its command name to WriteAdminCommand and
			// converts the object result with the Visual Basic runtime conversion, which yields
			// the same text as a string.
			return Microsoft.VisualBasic.CompilerServices.Conversions.ToString(WriteAdminCommand("CLEAR"));
		}

		public string WriteAdminExit() {
			return Microsoft.VisualBasic.CompilerServices.Conversions.ToString(WriteAdminCommand("EXIT"));
		}

		public string WriteAdminGetTime() {
			return Microsoft.VisualBasic.CompilerServices.Conversions.ToString(WriteAdminCommand("GET_TIME"));
		}

		public string WriteAdminHardStop() {
			return Microsoft.VisualBasic.CompilerServices.Conversions.ToString(WriteAdminCommand("HARD_STOP"));
		}

		public string WriteAdminNewConfig() {
			return Microsoft.VisualBasic.CompilerServices.Conversions.ToString(WriteAdminCommand("NEW_CONFIG"));
		}

		/// <summary>
		/// SET_TIME needs a second attribute, so it builds its own element instead of going through
		/// WriteAdminCommand. COMMAND is written before DATETIME, and the output keeps that order.
		/// </summary>
		public string WriteAdminSetTime(DateTime newTime) {
			StringWriter sw = new StringWriter();
			XmlTextWriter xtw = new XmlTextWriter(sw);
			// Write the start of the ADMIN element
			xtw.WriteStartElement("ADMIN");
			// Write the attribute of the command
			xtw.WriteAttributeString("COMMAND", "SET_TIME");
			// The new time is formatted with DATE_FORMAT, so the receiver must parse DATETIME with
			// the same pattern to recover it.
			xtw.WriteAttributeString("DATETIME", newTime.ToString(DATE_FORMAT));
			// Write the end of the ADMIN element
			xtw.WriteEndElement();
			// Close the writer
			xtw.Close();
			return sw.ToString();
		}

		public string WriteAdminSoftStop() {
			return Microsoft.VisualBasic.CompilerServices.Conversions.ToString(WriteAdminCommand("SOFT_STOP"));
		}

		public string WriteAdminState() {
			return Microsoft.VisualBasic.CompilerServices.Conversions.ToString(WriteAdminCommand("STATE"));
		}

		public string WriteAdminVersion() {
			return Microsoft.VisualBasic.CompilerServices.Conversions.ToString(WriteAdminCommand("VERSION"));
		}

		/// <summary>
		/// Same shape as WriteAdminCommand, but under a DEBUG element. It is typed string directly,
		/// so callers need no conversion.
		/// </summary>
		public string WriteDebugCommand(string cmd) {
			StringWriter sw = new StringWriter();
			XmlTextWriter xtw = new XmlTextWriter(sw);
			// Write the start of the DEBUG element
			xtw.WriteStartElement("DEBUG");
			// Write the attribute of the command
			xtw.WriteAttributeString("COMMAND", cmd);
			// Write the end of the DEBUG element
			xtw.WriteEndElement();
			// Close the writer
			xtw.Close();
			return sw.ToString();
		}

		/// <summary>
		/// Builds the reply form of an admin message. COMMAND echoes which command is being
		/// answered and RESPONSE holds its result text; for example, ("VERSION", r) gives &lt;ADMIN
		/// COMMAND="VERSION" RESPONSE="..." /&gt;. The per-command response methods below only fix
		/// the command name and return the same object-typed string.
		/// </summary>
		public object WriteAdminResponse(string cmd, string response) {
			StringWriter sw = new StringWriter();
			XmlTextWriter xtw = new XmlTextWriter(sw);
			// Write the ADMIN element
			xtw.WriteStartElement("ADMIN");
			// Write the attribute of the command
			xtw.WriteAttributeString("COMMAND", cmd);
			// Write the attribute of the response
			xtw.WriteAttributeString("RESPONSE", response);
			// Close the ADMIN element
			xtw.WriteEndElement();
			// Close the writer
			xtw.Close();
			return sw.ToString();
		}

		public object WriteClearResponse(string response) {
			return WriteAdminResponse("CLEAR", response);
		}

		public object WriteExitResponse(string response) {
			return WriteAdminResponse("EXIT", response);
		}

		public object WriteGetTimeResponse(DateTime response) {
			// GET_TIME is the only response that takes a DateTime. It becomes RESPONSE text
			// through DATE_FORMAT, which is the same pattern SET_TIME sends, so both directions
			// parse alike.
			return WriteAdminResponse("GET_TIME", response.ToString(DATE_FORMAT));
		}

		public object WriteHardStopResponse(string response) {
			return WriteAdminResponse("HARD_STOP", response);
		}

		public object WriteNewConfigResponse(string response) {
			return WriteAdminResponse("NEW_CONFIG", response);
		}

		public object WriteSetTimeResponse(string response) {
			return WriteAdminResponse("SET_TIME", response);
		}

		public object WriteSoftStopResponse(string response) {
			return WriteAdminResponse("SOFT_STOP", response);
		}

		public object WriteVersionResponse(string response) {
			return WriteAdminResponse("VERSION", response);
		}

		public string WriteStateResponse(GroupList groups, AgentList agents, TrunkList trunks, TerminalList terminals, AcdAutoAttendant aa) {
			string msg = string.Empty;
			return msg;
		}

		/// <summary>
		/// The DEBUG reply carries only a RESPONSE attribute and no COMMAND attribute. Unlike an
		/// ADMIN response, the element alone therefore does not say which debug command it answers.
		/// </summary>
		public object WriteDebugResponse(string response) {
			StringWriter sw = new StringWriter();
			XmlTextWriter xtw = new XmlTextWriter(sw);
			// Write the DEBUG element
			xtw.WriteStartElement("DEBUG");
			// Write the attribute of the response
			xtw.WriteAttributeString("RESPONSE", response);
			// Close the DEBUG element
			xtw.WriteEndElement();
			// Close the writer
			xtw.Close();
			return sw.ToString();
		}

		/// <summary>
		/// Every call record shares one layout: a CALL_RECORD element, a TYPE attribute naming the
		/// event, then event-specific attributes, ending with DATETIME. AGENT_ANSWER records the
		/// agent, group and trunk of the answered call.
		/// </summary>
		public string WriteAgentAnswer(string agentID, string groupID, int trunk, DateTime answerTime) {
			StringWriter sw = new StringWriter();
			XmlTextWriter xtw = new XmlTextWriter(sw);
			// Write the phrase
			xtw.WriteStartElement("CALL_RECORD");
			xtw.WriteAttributeString("TYPE", "AGENT_ANSWER");
			xtw.WriteAttributeString("AGENT", agentID);
			xtw.WriteAttributeString("GROUP", groupID);
			// Trunk numbers are written with int.ToString. A trunk built without a number, which
			// AcdTrunk gives -1, therefore appears as TRUNK="-1".
			xtw.WriteAttributeString("TRUNK", trunk.ToString());
			xtw.WriteAttributeString("DATETIME", answerTime.ToString(DATE_FORMAT));
			xtw.WriteEndElement();
			// Close the writer
			xtw.Close();
			return sw.ToString();
		}

		/// <summary>
		/// AGENT_DONE follows the AGENT_ANSWER layout and adds a STATE attribute for the state the
		/// agent takes after the call, placed right after AGENT.
		/// </summary>
		public string WriteAgentDone(string agentID, AgentStates newState, string groupID, int trunk, DateTime doneTime) {
			StringWriter sw = new StringWriter();
			XmlTextWriter xtw = new XmlTextWriter(sw);
			// Write the phrase
			xtw.WriteStartElement("CALL_RECORD");
			xtw.WriteAttributeString("TYPE", "AGENT_DONE");
			xtw.WriteAttributeString("AGENT", agentID);
			// Enum ToString writes the member name, or the plain number if the value matches no
			// named member.
			xtw.WriteAttributeString("STATE", newState.ToString());
			xtw.WriteAttributeString("GROUP", groupID);
			xtw.WriteAttributeString("TRUNK", trunk.ToString());
			xtw.WriteAttributeString("DATETIME", doneTime.ToString(DATE_FORMAT));
			xtw.WriteEndElement();
			// Close the writer
			xtw.Close();
			return sw.ToString();
		}

		/// <summary>
		/// AGENT_HOLD and AGENT_UNHOLD have identical attributes, so only the TYPE value tells the
		/// two records apart.
		/// </summary>
		public string WriteAgentHold(string agentID, string groupID, int trunk, DateTime holdTime) {
			StringWriter sw = new StringWriter();
			XmlTextWriter xtw = new XmlTextWriter(sw);
			// Write the phrase
			xtw.WriteStartElement("CALL_RECORD");
			xtw.WriteAttributeString("TYPE", "AGENT_HOLD");
			xtw.WriteAttributeString("AGENT", agentID);
			xtw.WriteAttributeString("GROUP", groupID);
			xtw.WriteAttributeString("TRUNK", trunk.ToString());
			xtw.WriteAttributeString("DATETIME", holdTime.ToString(DATE_FORMAT));
			xtw.WriteEndElement();
			// Close the writer
			xtw.Close();
			return sw.ToString();
		}

		/// <summary>
		/// The login record is the only one with child elements: one GROUP element per entry in
		/// groups, in collection order, each with an ID attribute. For example, groups "10" and
		/// "20" give &lt;CALL_RECORD ...&gt;&lt;GROUP ID="10" /&gt;&lt;GROUP ID="20"
		/// /&gt;&lt;/CALL_RECORD&gt;. An empty collection leaves no children, and a null collection
		/// throws at groups.Count.
		/// </summary>
		public string WriteAgentLogin(string agentID, StringCollection groups, DateTime loginTime) {
			string g;
			StringWriter sw = new StringWriter();
			XmlTextWriter xtw = new XmlTextWriter(sw);
			// Write the phrase
			xtw.WriteStartElement("CALL_RECORD");
			xtw.WriteAttributeString("TYPE", "AGENT_LOGIN");
			xtw.WriteAttributeString("AGENT", agentID);
			// DATETIME must be written before the loop, because an XML writer accepts attributes
			// only until the first child element starts. Written after the GROUP children, it
			// would make the writer throw.
			xtw.WriteAttributeString("DATETIME", loginTime.ToString(DATE_FORMAT));
			for (Int32 i = 0; i < groups.Count; i++) {
				g = groups[i];

				xtw.WriteStartElement("GROUP");
				xtw.WriteAttributeString("ID", g);
				xtw.WriteEndElement();
			}
			// Closes CALL_RECORD after all GROUP children. With at least one child, the writer
			// emits a separate end tag instead of a self-closing element.
			xtw.WriteEndElement();
			xtw.Close();
			return sw.ToString();
		}

		public string WriteAgentRinging(string agentID, string groupID, int trunk, DateTime ringTime) {
			StringWriter sw = new StringWriter();
			XmlTextWriter xtw = new XmlTextWriter(sw);
			// Write the phrase
			xtw.WriteStartElement("CALL_RECORD");
			xtw.WriteAttributeString("TYPE", "AGENT_RINGING");
			xtw.WriteAttributeString("AGENT", agentID);
			xtw.WriteAttributeString("GROUP", groupID);
			xtw.WriteAttributeString("TRUNK", trunk.ToString());
			xtw.WriteAttributeString("DATETIME", ringTime.ToString(DATE_FORMAT));
			xtw.WriteEndElement();
			// Close the writer
			xtw.Close();
			return sw.ToString();
		}

		/// <summary>
		/// Returns object, unlike the other call records, although the value is the same kind of
		/// string, so callers need a cast or conversion. AGENT_STATE carries only the agent, the
		/// state name and the time, with no GROUP or TRUNK.
		/// </summary>
		public object WriteAgentState(string agentID, AgentStates state, DateTime changeTime) {
			StringWriter sw = new StringWriter();
			XmlTextWriter xtw = new XmlTextWriter(sw);
			// Write the phrase
			xtw.WriteStartElement("CALL_RECORD");
			xtw.WriteAttributeString("TYPE", "AGENT_STATE");
			xtw.WriteAttributeString("AGENT", agentID);
			xtw.WriteAttributeString("STATE", state.ToString());
			xtw.WriteAttributeString("DATETIME", changeTime.ToString(DATE_FORMAT));
			xtw.WriteEndElement();
			// Close the writer
			xtw.Close();
			return sw.ToString();
		}

		/// <summary>
		/// AGENT_TRANSFER uses the AGENT_DONE layout plus a DESTINATION attribute, written
		/// unconditionally between STATE and GROUP.
		/// </summary>
		public string WriteAgentTransfer(string agentID, AgentStates newState, string dest, string groupID, int trunk, DateTime doneTime) {
			StringWriter sw = new StringWriter();
			XmlTextWriter xtw = new XmlTextWriter(sw);
			// Write the phrase
			xtw.WriteStartElement("CALL_RECORD");
			xtw.WriteAttributeString("TYPE", "AGENT_TRANSFER");
			xtw.WriteAttributeString("AGENT", agentID);
			xtw.WriteAttributeString("STATE", newState.ToString());
			xtw.WriteAttributeString("DESTINATION", dest);
			xtw.WriteAttributeString("GROUP", groupID);
			xtw.WriteAttributeString("TRUNK", trunk.ToString());
			xtw.WriteAttributeString("DATETIME", doneTime.ToString(DATE_FORMAT));
			xtw.WriteEndElement();
			// Close the writer
			xtw.Close();
			return sw.ToString();
		}

		public string WriteAgentUnhold(string agentID, string groupID, int trunk, DateTime unholdTime) {
			StringWriter sw = new StringWriter();
			XmlTextWriter xtw = new XmlTextWriter(sw);
			// Write the phrase
			xtw.WriteStartElement("CALL_RECORD");
			xtw.WriteAttributeString("TYPE", "AGENT_UNHOLD");
			xtw.WriteAttributeString("AGENT", agentID);
			xtw.WriteAttributeString("GROUP", groupID);
			xtw.WriteAttributeString("TRUNK", trunk.ToString());
			xtw.WriteAttributeString("DATETIME", unholdTime.ToString(DATE_FORMAT));
			xtw.WriteEndElement();
			// Close the writer
			xtw.Close();
			return sw.ToString();
		}

		/// <summary>
		/// STATE here comes from bool.ToString, so the text is "True" or "False". NIGHT_MODE, by
		/// contrast, maps its flag to words.
		/// </summary>
		public string WriteAllTrunksBusy(bool busy, DateTime changeTime) {
			StringWriter sw = new StringWriter();
			XmlTextWriter xtw = new XmlTextWriter(sw);
			// Write the phrase
			xtw.WriteStartElement("CALL_RECORD");
			xtw.WriteAttributeString("TYPE", "ALL_TRUNKS_BUSY");
			xtw.WriteAttributeString("STATE", busy.ToString());
			xtw.WriteAttributeString("DATETIME", changeTime.ToString(DATE_FORMAT));
			xtw.WriteEndElement();
			// Close the writer
			xtw.Close();
			return sw.ToString();
		}

		/// <summary>
		/// The AUTO_ATTENDANT record writes the trunk, the action text, the option number and the
		/// destination exactly as given. No attribute is skipped when its value is empty.
		/// </summary>
		public string WriteAutoAttendant(int trunk, string action, int aaOpt, string dest, DateTime doneTime) {
			StringWriter sw = new StringWriter();
			XmlTextWriter xtw = new XmlTextWriter(sw);
			// Write the phrase
			xtw.WriteStartElement("CALL_RECORD");
			xtw.WriteAttributeString("TYPE", "AUTO_ATTENDANT");
			xtw.WriteAttributeString("TRUNK", trunk.ToString());
			xtw.WriteAttributeString("ACTION", action);
			xtw.WriteAttributeString("OPTION", aaOpt.ToString());
			xtw.WriteAttributeString("DESTINATION", dest);
			xtw.WriteAttributeString("DATETIME", doneTime.ToString(DATE_FORMAT));
			xtw.WriteEndElement();
			// Close the writer
			xtw.Close();
			return sw.ToString();
		}

		/// <summary>
		/// CALL_ABANDONED, CALL_OVERFLOW and CALL_QUEUED share the attribute set GROUP, TRUNK,
		/// DATETIME and differ only in TYPE.
		/// </summary>
		public string WriteCallAbandoned(int trunk, string groupID, DateTime dropTime) {
			StringWriter sw = new StringWriter();
			XmlTextWriter xtw = new XmlTextWriter(sw);
			// Write the phrase
			xtw.WriteStartElement("CALL_RECORD");
			xtw.WriteAttributeString("TYPE", "CALL_ABANDONED");
			xtw.WriteAttributeString("GROUP", groupID);
			xtw.WriteAttributeString("TRUNK", trunk.ToString());
			xtw.WriteAttributeString("DATETIME", dropTime.ToString(DATE_FORMAT));
			xtw.WriteEndElement();
			// Close the writer
			xtw.Close();
			return sw.ToString();
		}

		/// <summary>
		/// CALLER_ID, CALLER_NAME and DNIS are written only when they hold text. A null or empty
		/// value drops the attribute entirely instead of writing it empty, so readers must treat
		/// all three as optional.
		/// </summary>
		public string WriteCallAnswered(int trunk, string groupID, string callerID, string callerName, string DNIS, DateTime answerTime) {
			StringWriter sw = new StringWriter();
			XmlTextWriter xtw = new XmlTextWriter(sw);
			// Write the phrase
			xtw.WriteStartElement("CALL_RECORD");
			xtw.WriteAttributeString("TYPE", "CALL_ANSWERED");
			xtw.WriteAttributeString("GROUP", groupID);
			xtw.WriteAttributeString("TRUNK", trunk.ToString());
			if (!string.IsNullOrEmpty(callerID)) {
				xtw.WriteAttributeString("CALLER_ID", callerID);
			}
			if (!string.IsNullOrEmpty(callerName)) {
				xtw.WriteAttributeString("CALLER_NAME", callerName);
			}
			if (!string.IsNullOrEmpty(DNIS)) {
				xtw.WriteAttributeString("DNIS", DNIS);
			}
			xtw.WriteAttributeString("DATETIME", answerTime.ToString(DATE_FORMAT));
			xtw.WriteEndElement();
			// Close the writer
			xtw.Close();
			return sw.ToString();
		}

		/// <summary>
		/// CALL_DIRECT always writes DESTINATION, placed after GROUP and TRUNK, even when dest is
		/// empty.
		/// </summary>
		public string WriteCallDirect(int trunk, string groupID, string dest, DateTime changeTime) {
			StringWriter sw = new StringWriter();
			XmlTextWriter xtw = new XmlTextWriter(sw);
			// Write the phrase
			xtw.WriteStartElement("CALL_RECORD");
			xtw.WriteAttributeString("TYPE", "CALL_DIRECT");
			xtw.WriteAttributeString("GROUP", groupID);
			xtw.WriteAttributeString("TRUNK", trunk.ToString());
			xtw.WriteAttributeString("DESTINATION", dest);
			xtw.WriteAttributeString("DATETIME", changeTime.ToString(DATE_FORMAT));
			xtw.WriteEndElement();
			// Close the writer
			xtw.Close();
			return sw.ToString();
		}

		public string WriteCallOverflow(int trunk, string groupID, DateTime changeTime) {
			StringWriter sw = new StringWriter();
			XmlTextWriter xtw = new XmlTextWriter(sw);
			// Write the phrase
			xtw.WriteStartElement("CALL_RECORD");
			xtw.WriteAttributeString("TYPE", "CALL_OVERFLOW");
			xtw.WriteAttributeString("GROUP", groupID);
			xtw.WriteAttributeString("TRUNK", trunk.ToString());
			xtw.WriteAttributeString("DATETIME", changeTime.ToString(DATE_FORMAT));
			xtw.WriteEndElement();
			// Close the writer
			xtw.Close();
			return sw.ToString();
		}

		/// <summary>
		/// AGENT is written only when an agent ID is given. A null or empty agentID yields a record
		/// with just GROUP, TRUNK and DATETIME, and CALL_RETURNED below behaves the same way.
		/// </summary>
		public string WriteCallPickup(int trunk, string groupID, string agentID, DateTime changeTime) {
			StringWriter sw = new StringWriter();
			XmlTextWriter xtw = new XmlTextWriter(sw);
			// Write the phrase
			xtw.WriteStartElement("CALL_RECORD");
			xtw.WriteAttributeString("TYPE", "CALL_PICKUP");
			xtw.WriteAttributeString("GROUP", groupID);
			xtw.WriteAttributeString("TRUNK", trunk.ToString());
			if (!string.IsNullOrEmpty(agentID)) {
				xtw.WriteAttributeString("AGENT", agentID);
			}
			xtw.WriteAttributeString("DATETIME", changeTime.ToString(DATE_FORMAT));
			xtw.WriteEndElement();
			// Close the writer
			xtw.Close();
			return sw.ToString();
		}

		public string WriteCallQueued(int trunk, string groupID, DateTime changeTime) {
			StringWriter sw = new StringWriter();
			XmlTextWriter xtw = new XmlTextWriter(sw);
			// Write the phrase
			xtw.WriteStartElement("CALL_RECORD");
			xtw.WriteAttributeString("TYPE", "CALL_QUEUED");
			xtw.WriteAttributeString("GROUP", groupID);
			xtw.WriteAttributeString("TRUNK", trunk.ToString());
			xtw.WriteAttributeString("DATETIME", changeTime.ToString(DATE_FORMAT));
			xtw.WriteEndElement();
			// Close the writer
			xtw.Close();
			return sw.ToString();
		}

		public string WriteCallReturned(int trunk, string groupID, string agentID, DateTime changeTime) {
			StringWriter sw = new StringWriter();
			XmlTextWriter xtw = new XmlTextWriter(sw);
			// Write the phrase
			xtw.WriteStartElement("CALL_RECORD");
			xtw.WriteAttributeString("TYPE", "CALL_RETURNED");
			xtw.WriteAttributeString("GROUP", groupID);
			xtw.WriteAttributeString("TRUNK", trunk.ToString());
			if (!string.IsNullOrEmpty(agentID)) {
				xtw.WriteAttributeString("AGENT", agentID);
			}
			xtw.WriteAttributeString("DATETIME", changeTime.ToString(DATE_FORMAT));
			xtw.WriteEndElement();
			// Close the writer
			xtw.Close();
			return sw.ToString();
		}

		/// <summary>
		/// CALL_RINGING carries only the trunk and the time, with no GROUP attribute.
		/// </summary>
		public string WriteCallRinging(int trunk, DateTime changeTime) {
			StringWriter sw = new StringWriter();
			XmlTextWriter xtw = new XmlTextWriter(sw);
			// Write the phrase
			xtw.WriteStartElement("CALL_RECORD");
			xtw.WriteAttributeString("TYPE", "CALL_RINGING");
			xtw.WriteAttributeString("TRUNK", trunk.ToString());
			xtw.WriteAttributeString("DATETIME", changeTime.ToString(DATE_FORMAT));
			xtw.WriteEndElement();
			// Close the writer
			xtw.Close();
			return sw.ToString();
		}

		/// <summary>
		/// CAR_RINGING is keyed by group alone and has no TRUNK attribute.
		/// </summary>
		public string WriteCarRinging(string groupID, DateTime changeTime) {
			StringWriter sw = new StringWriter();
			XmlTextWriter xtw = new XmlTextWriter(sw);
			// Write the phrase
			xtw.WriteStartElement("CALL_RECORD");
			xtw.WriteAttributeString("TYPE", "CAR_RINGING");
			xtw.WriteAttributeString("GROUP", groupID);
			xtw.WriteAttributeString("DATETIME", changeTime.ToString(DATE_FORMAT));
			xtw.WriteEndElement();
			// Close the writer
			xtw.Close();
			return sw.ToString();
		}

		/// <summary>
		/// NIGHT_MODE turns its flag into STATE="NIGHT" for true and STATE="DAY" for false.
		/// </summary>
		public string WriteNightMode(string groupID, bool night, DateTime changeTime) {
			StringWriter sw = new StringWriter();
			XmlTextWriter xtw = new XmlTextWriter(sw);
			// Write the phrase
			xtw.WriteStartElement("CALL_RECORD");
			xtw.WriteAttributeString("TYPE", "NIGHT_MODE");
			xtw.WriteAttributeString("GROUP", groupID);
			if (night) {
				xtw.WriteAttributeString("STATE", "NIGHT");
			} else {
				xtw.WriteAttributeString("STATE", "DAY");
			}
			xtw.WriteAttributeString("DATETIME", changeTime.ToString(DATE_FORMAT));
			xtw.WriteEndElement();
			// Close the writer
			xtw.Close();
			return sw.ToString();
		}
	}
}
