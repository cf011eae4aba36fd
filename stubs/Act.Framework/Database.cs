// Stand-in for the ACT! SDK's Act.Framework.Database (the SDK can't be had): the argument of the
// host's database-lock notification, which the plug-in's handler takes and does not read.
namespace Act.Framework.Database
{
    public class DatabaseLockInformation
    {
    }
}
