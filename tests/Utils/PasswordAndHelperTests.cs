/*
 * Checks PasswordGenerator against its options and its salted hash check, then a set of extension
 * helpers: epoch time, number formats, lenient Int32 conversion, JSON, short GUIDs, and the
 * table-name validator. Each assertion tests a single call with fixed input, except the checks on
 * random passwords, which test properties of the result instead of exact text.
 */
using System;
using System.Linq;
using BrareLin.Utils;
using BrareLin.Utils.Storage;
using Xunit;

namespace Enterprise.Tests.Utils
{
    public class PasswordAndHelperTests
    {
        [Fact]
        public void GeneratedPasswordFollowsOptionsAndVerifiesAgainstItsHash()
        {
            // Every requirement is on, so the assertions below check the length, the unique count
            // and each class of character.
            var generator = new PasswordGenerator(new PasswordOptions
            {
                RequiredLength = 12,
                RequiredUniqueChars = 6,
                RequireDigit = true,
                RequireLowercase = true,
                RequireUppercase = true,
                RequireNonAlphanumeric = true,
            });
            string password = generator.GenerateRandomPassword();

            Assert.True(password.Length >= 12);
            Assert.True(password.Distinct().Count() >= 6);
            Assert.Contains(password, char.IsDigit);
            Assert.Contains(password, char.IsLower);
            Assert.Contains(password, char.IsUpper);
            // randomChars[3] is the set of characters the test uses for the non-alphanumeric
            // requirement.
            Assert.Contains(password, c => PasswordGenerator.randomChars[3].Contains(c));

            string salt = PasswordGenerator.GenerateSaltString();
            string hash = PasswordGenerator.ComputeHashString(password, salt);
            // The same password and salt verify against the hash; a single added character fails.
            Assert.True(PasswordGenerator.VerifyPassword(password, salt, hash));
            Assert.False(PasswordGenerator.VerifyPassword(password + "x", salt, hash));
        }

        [Fact]
        public void WithoutSaltNoPasswordVerifies()
        {
            // With an empty or null salt, verification fails even when the hash argument equals
            // the password, or differs from it only in case.
            Assert.False(PasswordGenerator.VerifyPassword("secret", "", "secret"));
            Assert.False(PasswordGenerator.VerifyPassword("secret", null, "Secret"));
        }

        [Fact]
        public void DefaultOptionsAskForUpperLowerAndDigit()
        {
            // Null options fall back to the defaults: eight characters including a digit, a
            // lower-case letter and an upper-case letter.
            string password = new PasswordGenerator(null).GenerateRandomPassword();

            Assert.Equal(8, password.Length);
            Assert.Contains(password, char.IsDigit);
            Assert.Contains(password, char.IsLower);
            Assert.Contains(password, char.IsUpper);
        }

        [Fact]
        public void HelpersConvertEpochNumbersObjectsAndGuids()
        {
            var moment = new DateTime(2024, 2, 29, 12, 30, 15, DateTimeKind.Utc);
            // Whole seconds since the Unix epoch, converted back without loss; a null DateTime?
            // gives null.
            long epoch = moment.ToUnixEpochDate();
            Assert.Equal(1709209815L, epoch);
            Assert.Equal(moment, epoch.ToUnixEpochDate());
            Assert.Null(((DateTime?)null).ToUnixEpochDate());

            // The given separator becomes the decimal point, and Mask(3) yields a pattern with
            // three decimal places.
            Assert.Equal("1,5", 1.5m.ToString(NumberFormatInfoEx.GetNumberFormatInfo(",")));
            Assert.Equal("0.000", NumberFormatInfoEx.Mask(3));

            // ToInt32 returns the fallback for DBNull or text it cannot parse, and an enum's
            // underlying value for an enum.
            Assert.Equal(7, DBNull.Value.ToInt32(7));
            Assert.Equal(42, "42".ToInt32());
            Assert.Equal(5, "n/a".ToInt32(5));
            Assert.Equal(2, DayOfWeek.Tuesday.ToInt32());
            Assert.Equal("{\"A\":1}", new { A = 1 }.SerializeToJsonString());

            var guid = Guid.NewGuid();
            // A GUID's 16 bytes are 24 Base64 characters ending in "==". Dropping the padding
            // leaves 22, and '/' and '+' become '_' and '-'. The test reverses these steps to get
            // the GUID back.
            string shortGuid = guid.ToShortGuid().ToString();
            Assert.Equal(22, shortGuid.Length);
            Assert.DoesNotContain('/', shortGuid);
            Assert.DoesNotContain('+', shortGuid);
            Assert.Equal(guid, new Guid(Convert.FromBase64String(shortGuid.Replace('_', '/').Replace('-', '+') + "==")));
        }

        /// <summary>
        /// Cases: start with a letter, use only letters and digits, at least three characters, and
        /// "tables" is refused in any case.
        /// </summary>
        [Theory]
        [InlineData("Logs2024", true)]
        [InlineData("abc", true)]
        [InlineData("tables", false)]
        [InlineData("Tables", false)]
        [InlineData("2Logs", false)]
        [InlineData("my_table", false)]
        [InlineData("ab", false)]
        public void TableNamesFollowTheStorageRules(string name, bool valid)
        {
            Assert.Equal(valid, new TableStorageNameValidator(name).IsValid());
        }

        [Fact]
        public void AnEmptyTableNameIsRejected()
        {
            // An empty name already fails in the constructor, with a NullReferenceException.
            Assert.Throws<NullReferenceException>(() => new TableStorageNameValidator(""));
        }
    }
}
