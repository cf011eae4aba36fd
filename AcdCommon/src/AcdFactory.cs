/*
 * Creates the ACD model objects through virtual methods, each returning a new instance from its
 * parameterless constructor, so a subclass can override any one of them to supply its own derived
 * types.
 */
using System.Data.SqlClient;

namespace AcdCommon
{
	public class AcdFactory
	{
		public AcdFactory()
		{
		}

		public virtual AcdGroup CreateGroup()
		{
			return new AcdGroup(); 
		}

		public virtual AcdAgent CreateAgent()
		{
			return new AcdAgent(); 
		}

		public virtual GroupDescriptor CreateGroupDescriptor()
		{
			return new GroupDescriptor(); 
		}

		public virtual AcdTrunk CreateTrunk()
		{
			return new AcdTrunk(); 
		}

		public virtual AcdTerminal CreateTerminal()
		{
			return new AcdTerminal(); 
		}

		public virtual AcdCAR CreateCAR()
		{
			return new AcdCAR(); 
		}

		/// <summary>
		/// This is the only method that takes an argument, and it passes the trunk straight to the
		/// new call's constructor.
		/// </summary>
		public virtual AcdCall CreateCall(AcdTrunk trunk)
		{
			return new AcdCall(trunk); 
		}
		
		public virtual AcdAutoAttendant CreateAutoAttendant()
		{
			return new AcdAutoAttendant();
		}


	}   // End of AcdFactory

} // End of namespace AcdCommon
