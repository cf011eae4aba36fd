/*
 * Declares a long-backed enum of entry kinds, implicitly numbered from zero, nested in a class.
 */
namespace ExtensionTypeNameSpace
{
	public class ExtensionTypeClass
	{
		public enum ExtensionTypeSet:long
		{
			NICK_NAME,
			CALLING_PARTY_NAME_1,
			CALLING_PARTY_NAME_2,
			EXTENSION_NAME_1,
			EXTENSION_NAME_2,
			EXTENSION_NAME_3,
			EXTENSION_NUMBER_1,
			EXTENSION_NUMBER_2,
			EXTENSION_NUMBER_3,
			USER_MEMO,
			PIM_MEMO,
			FREQUENCY_RANK,
			DIRECTORY,
			/// <summary>
			/// Fixed at 0xFF, well clear of the sequential values 0 to 12.
			/// </summary>
			UNKOWN_TYPE = 0xFF
		}
	}
}
