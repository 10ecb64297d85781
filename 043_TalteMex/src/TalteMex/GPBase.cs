/*
 * Declares the serialize and deserialize contract shared by the request's payload types.
 */
namespace TalteMex
{
    public abstract class GPBase
    {
        public abstract void Serialize (baseSerializer serializer, short DataVersion);
        public abstract void Deserialize (baseSerializer serializer, byte[] buffer, short DataVersion);
    }
}
