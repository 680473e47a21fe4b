/*
 * Generates random passwords from a PasswordOptions policy, and hashes, salts and verifies
 * passwords with PBKDF2. GenerateRandomPassword draws from randomChars through NextInt, which
 * turns cryptographic random bytes into unbiased indexes. The static hashing side shares the
 * constants for salt size, hash size and iteration count. GenerateSalt supplies the salt,
 * ComputeHash derives the hash, and VerifyPassword recomputes it and compares it with
 * AreHashesEqual. The string overloads only add base64 conversion, so stored salts and hashes
 * round-trip as text.
 */
namespace BrareLin.Utils
{
    using System;
    using System.Linq;
    using System.Security.Cryptography;
    using System.Text;

    public class PasswordGenerator
    {
        #region Members

        private const int SaltByteSize = 24;
        private const int HashByteSize = 24;
        /// <summary>
        /// VerifyPassword always rehashes with this count and HashByteSize, so hashes made with
        /// other values never verify.
        /// </summary>
        private const int HashingIterationsCount = 10101;

        public PasswordOptions Options { get; set; }
        #endregion
        #region Constructor
        public PasswordGenerator(PasswordOptions options)
        {
            this.Options = options;
            // A null options argument becomes a policy of length 8 that requires an uppercase
            // letter, a lowercase letter and a digit, with no symbol and no distinct-character
            // minimum.
            if (this.Options == null)
            {
                this.Options = new PasswordOptions
                {
                    RequiredLength = 8,
                    RequiredUniqueChars = 0,
                    RequireDigit = true,
                    RequireLowercase = true,
                    RequireNonAlphanumeric = false,
                    RequireUppercase = true
                };
            }
        }
        #endregion Constructor
        public string GenerateRandomPassword()
        {
            using (var random = RandomNumberGenerator.Create())
            {
                var chars = new System.Collections.Generic.List<char>();

                // Each required set adds one character at a random index below the current count,
                // so the mandatory characters do not sit in a fixed order.
                if (this.Options.RequireUppercase)
                    chars.Insert(NextInt(random, chars.Count), randomChars[0][NextInt(random, randomChars[0].Length)]);

                if (this.Options.RequireLowercase)
                    chars.Insert(NextInt(random, chars.Count), randomChars[1][NextInt(random, randomChars[1].Length)]);

                if (this.Options.RequireDigit)
                    chars.Insert(NextInt(random, chars.Count), randomChars[2][NextInt(random, randomChars[2].Length)]);

                if (this.Options.RequireNonAlphanumeric)
                    chars.Insert(NextInt(random, chars.Count), randomChars[3][NextInt(random, randomChars[3].Length)]);

                // The loop runs until both the length and the distinct-character minimum hold,
                // drawing from a random set each pass, symbols included even when not required;
                // e.g. length 8 with three required classes adds at least five characters.
                for (int i = chars.Count; i < this.Options.RequiredLength
                    || chars.Distinct().Count() < this.Options.RequiredUniqueChars; i++)
                {
                    string randomCharSet = randomChars[NextInt(random, randomChars.Length)];
                    chars.Insert(NextInt(random, chars.Count), randomCharSet[NextInt(random, randomCharSet.Length)]);
                }

                return new string(chars.ToArray());
            }
        }

        /// <summary>
        /// Returns a value in [0, maxExclusive); for 0 or 1 it returns 0 without drawing any bytes.
        /// </summary>
        private static int NextInt(RandomNumberGenerator random, int maxExclusive)
        {
            if (maxExclusive <= 1)
                return 0;
            var bytes = new byte[4];
            // limit is the largest multiple of maxExclusive that fits in a uint, and draws at or
            // above it are rejected so every remainder is equally likely; e.g. for 10,
            // uint.MaxValue % 10 is 5, so limit is 4294967290.
            uint limit = uint.MaxValue - uint.MaxValue % (uint)maxExclusive;
            uint value;
            do
            {
                random.GetBytes(bytes);
                value = BitConverter.ToUInt32(bytes, 0);
            } while (value >= limit);
            return (int)(value % (uint)maxExclusive);
        }
        #region 验证密码

        /// <summary>
        /// Found on Stack Overflow at https://stackoverflow.com/a/16996796
        /// Difference from Microsoft's ability to verify Asp.Net Core Identity passwords is that this returns a byte array now.
        /// Converting to base64 string will go a long way to resolving the issue.
        /// </summary>
        /// <param name="password"></param>
        /// <param name="salt"></param>
        /// <param name="iterations"></param>
        /// <param name="hashByteSize"></param>
        /// <returns></returns>
        public static byte[] ComputeHash(string password, byte[] salt, int iterations = HashingIterationsCount, int hashByteSize = HashByteSize)
        {
            // Rfc2898DeriveBytes throws ArgumentException for a salt under 8 bytes, and the
            // iteration count must be set before GetBytes is called.
            using (Rfc2898DeriveBytes pbkdf2 = new Rfc2898DeriveBytes(password, salt))
            {
                pbkdf2.IterationCount = iterations;
                return pbkdf2.GetBytes(hashByteSize);
            }
        }
        public static string ComputeHashString(string password, byte[] salt, int iterations = HashingIterationsCount, int hashByteSize = HashByteSize)
        {
            byte[] hash = ComputeHash(password, salt, iterations, hashByteSize);
            return Convert.ToBase64String(hash);
        }
        /// <summary>
        /// The salt string must be base64, as GenerateSaltString produces, or FromBase64String
        /// throws FormatException.
        /// </summary>
        public static string ComputeHashString(string password, string saltString, int iterations = HashingIterationsCount, int hashByteSize = HashByteSize)
        {
            byte[] salt = Convert.FromBase64String(saltString);
            byte[] hash = ComputeHash(password, salt, iterations, hashByteSize);
            return Convert.ToBase64String(hash);
        }
        #endregion

        #region Salt

        /// <summary>
        /// The default is 24 bytes, which GenerateSaltString encodes as 32 base64 characters.
        /// </summary>
        public static byte[] GenerateSalt(int saltByteSize = SaltByteSize)
        {
            using (var provider = new RNGCryptoServiceProvider())
            {
                var saltByte = new Byte[saltByteSize];
                provider.GetBytes(saltByte);
                return saltByte;
            }
        }

        public static string GenerateSaltString(int saltByteSize = SaltByteSize)
        {
            var saltByte = GenerateSalt(saltByteSize);
            return Convert.ToBase64String(saltByte);
        }

        public static byte[] GetSalt(string saltString)
        {
            return Convert.FromBase64String(saltString);
        }

        public static string GetSaltString(byte[] salt)
        {
            return Convert.ToBase64String(salt);
        }

        #endregion

        #region Verify

        /// <summary>
        /// Was found at https://stackoverflow.com/a/27030612)
        /// </summary>
        /// <param name="password"></param>
        /// <param name="passwordSalt"></param>
        /// <param name="passwordHash"></param>
        /// <returns></returns>
        public static bool VerifyPassword(string password,
            byte[] passwordSalt,
            byte[] passwordHash)
        {
            // Uses the class defaults rather than any parameters stored with the hash.
            byte[] hash = ComputeHash(password, passwordSalt, HashingIterationsCount, HashByteSize);

            return AreHashesEqual(hash, passwordHash);
        }

        public static bool VerifyPassword(string password,
            string passwordSaltString,
            string passwordHashString)
        {
            // A record without a salt holds no hash to check against, so no password verifies.
            if (string.IsNullOrEmpty(passwordSaltString))
                return false;

            // Both strings must be valid base64, and a null hash string makes FromBase64String
            // throw ArgumentNullException.
            byte[] passwordSalt = Convert.FromBase64String(passwordSaltString);
            byte[] passwordHash = Convert.FromBase64String(passwordHashString);

            return VerifyPassword(password, passwordSalt, passwordHash);
        }
        #endregion
        /// <summary>
        /// Checks every byte up to the shorter length without stopping early. The length difference
        /// seeds xor and each byte difference is ORed in, so any mismatch leaves it nonzero; e.g.
        /// lengths 24 and 23 give 24 ^ 23 = 15.
        /// </summary>
        private static bool AreHashesEqual(byte[] firstHash, byte[] secondHash)
        {
            int minHashLength = firstHash.Length <= secondHash.Length ? firstHash.Length : secondHash.Length;
            var xor = firstHash.Length ^ secondHash.Length;
            for (int i = 0; i < minHashLength; i++)
                xor |= firstHash[i] ^ secondHash[i];
            return 0 == xor;
        }
        public static readonly string[] randomChars = new[] {
                                                                "ABCDEFGHJKLMNOPQRSTUVWXYZ",    // uppercase 
                                                                "abcdefghijkmnopqrstuvwxyz",    // lowercase
                                                                "0123456789",                   // digits
                                                                "!@$?_-"                       // non-alphanumeric
                                                            }; 
    }
    /// <summary>
    /// Only RequiredLength has a nonzero default, so a new instance requires no character class.
    /// </summary>
    public class PasswordOptions
    {
        public int RequiredLength { get; set; } = 8;
        public int RequiredUniqueChars { get; set; }
        public bool RequireDigit { get; set; }
        public bool RequireLowercase { get; set; }
        public bool RequireNonAlphanumeric { get; set; }
        public bool RequireUppercase { get; set; }
    }
}
