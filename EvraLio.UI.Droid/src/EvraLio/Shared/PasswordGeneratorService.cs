/*
 * Generates random passwords from a fixed 56-character alphabet that leaves out easily confused
 * letters and digits. Bytes come from a cryptographic random number generator.
 */
using System;
using System.Security.Cryptography;
using System.Text;
using EvraLio.Core;

namespace EvraLio.Shared {
    public class PasswordGeneratorService : IPasswordGeneratorService {
        #region METHODS

        public string GenerateRandomHumanReadablePassword(int numberOfCharacters) {
            var allowedCharacters = "ABCDEFGHJKMNPQRSTUVWXYZabcdefghijkmnopqrstuvwxyz23456789";
            return GenerateRandomString(numberOfCharacters, allowedCharacters);
        }

        #endregion

        #region UTILITIES

        private string GenerateRandomString(int length, string allowedCharacters) {
            if (String.IsNullOrEmpty(allowedCharacters)) {
                throw new ArgumentException("The allowedCharacters must not be null or empty");
            }

            // The limit of 256 lets a single byte value from 0 to 255 reach every character.
            if (allowedCharacters.Length > 256) {
                throw new ArgumentException("The allowedCharacters length must be less than or equal to 256");
            }
            
            var builder = new StringBuilder();

            var randomByte = new byte[1];
            
            using (var provider = new RNGCryptoServiceProvider()) {
                // Bytes at or above the alphabet length are discarded rather than reduced modulo,
                // so every character is equally likely. With 56 characters, 200 of 256 bytes are
                // rejected, about 4.6 draws per character. A length of zero or less returns an
                // empty string.
                while (builder.Length < length) {
                    provider.GetBytes(randomByte);

                    var value = randomByte[0];

                    if (value < allowedCharacters.Length) {
                        builder.Append(allowedCharacters[value]);
                    }
                }
            }

            return builder.ToString();
        }

        #endregion
    }
}
