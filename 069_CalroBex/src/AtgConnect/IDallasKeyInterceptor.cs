/*
 * Declares one hook that receives Dallas key data text and returns a bool.
 */
namespace AtgConnect
{
    public interface IDallasKeyInterceptor
    {
        bool Intercept(string dallasKeyData);
    }
}
