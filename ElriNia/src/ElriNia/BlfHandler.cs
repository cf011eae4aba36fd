/*
 * Declares a one-method callback, FireDevChange, which takes an untyped state object.
 */
namespace ElriNia
{
    public interface BlfHandler
    {
        void FireDevChange(object state);
    }
}
