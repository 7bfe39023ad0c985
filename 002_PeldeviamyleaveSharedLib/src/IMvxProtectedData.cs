/*
 * Stores, reads back and removes string values, each held under a key.
 */
namespace Peldevia.myleave.SharedLib
{
    public interface IMvxProtectedData
    {
        void Protect(string key, string value);
        string Unprotect(string key);
        void Remove(string Key);
    }
}
