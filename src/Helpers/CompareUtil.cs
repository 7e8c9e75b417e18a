/*
 * Holds a SHA-384 hash instance, created with each new object.
 */
using System.Security.Cryptography;

namespace Curtain.Framework.Helpers
{
    internal class CompareUtil
    {
        private SHA384 sha384 = SHA384.Create();
    }
}
