/*
 * Internal three-way category of Tag, Attribute or Value within the RichLabel design namespace.
 */
using System;

namespace Draterio.Windows.Forms.EntryLib.v1.RichLabel.Design
{
	internal enum KeywordTypes
	{
		Tag, Attribute, Value
	}
}
