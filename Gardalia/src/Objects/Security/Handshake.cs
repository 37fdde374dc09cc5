using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using Gardalia.Interfaces;

namespace Gardalia.Objects.Security {
    /// <summary>
    /// Handshake/key exchange through RSA.
    /// </summary>
    public class Handshake : ITransmittable,IDisposable {

        #region Constructor
        public const int KEYSIZE = 3072;

        private string _publicKey;
        private string _privateKey;
        private RSACryptoServiceProvider _rsa;

       /// <summary>
        /// Constructor
        /// </summary>
        public Handshake() : this(true) {
        }

        /// <summary>
        /// Constructor with control over generation. When generate == false, no keys are created.
        /// </summary>
        /// <param name="generate"></param>
        public Handshake(bool generate) {
            Trace.WriteLineIf(LDTraceSwitches.GlobalSwitch.TraceVerbose, "Handshake Constructor");
            try {
                if (generate) {
                
                    CspParameters csppar = new CspParameters()
                    {
                        ProviderType = 1, //Constant for PROV_RSA_FULL
                        KeyNumber = 1, //Constant for AT_KEYEXCHANGE
                        KeyContainerName = "Encryption.GardaliaKeyExchange." + Guid.NewGuid().ToString(),
                        Flags = CspProviderFlags.UseArchivableKey
                    };

                    _rsa = new RSACryptoServiceProvider(KEYSIZE, csppar)
                    {
                        PersistKeyInCsp = false
                    };

                    _privateKey = _rsa.ToXmlString(true);
                    this._publicKey = _rsa.ToXmlString(false);
                }
            } catch (Exception ex) {
                Trace.WriteLineIf(LDTraceSwitches.GlobalSwitch.TraceError, $"Error in handshake constructor\r\n{ex}");
                throw;
            }
        }

        /// <summary>
        /// Constructor with data. This is used when recreating a handshake from transmitted data
        /// </summary>
        /// <param name="data"></param>
        public Handshake(byte[] data) {
            Unpack(data);
        }
        #endregion

        #region Encryption/Decryption

        /// <summary>
        /// Encrypts using a one-time pad key the passed in data. We use RSA asymmetric encryption to do this.
        /// </summary>
        /// <param name="data">otp</param>
        /// <returns>encrypted otp</returns>
        public byte[] Encrypt(byte[] data) {
            try
            {
                return _rsa.Encrypt(data, false);
            }
            catch (Exception ex)
            {
                Trace.WriteLineIf(LDTraceSwitches.GlobalSwitch.TraceError, $"Error in Handshake.Encrypt\r\n{ex}");
                throw;
            }
        }

        /// <summary>
        /// Decrypts the data to reveal a one-time pad key. We use RSA asymmetric encryption to reveal the otp and rely on the
        /// exchange of public keys heavily.
        /// </summary>
        /// <param name="data">encrypted otp</param>
        /// <returns>otp</returns>
        public byte[] Decrypt(byte[] data) {
            try
            {
                return _rsa.Decrypt(data, false);
            }
            catch (Exception ex)
            {
                Trace.WriteLineIf(LDTraceSwitches.GlobalSwitch.TraceError, $"Error in Handshake.Decrypt\r\n{ex}");
                throw;
            }
        }
        #endregion

        #region Data marshalling
        /// <summary>
        /// Returns the packed data which contains the various public keys ready for transmission to the remote end.
        /// </summary>
        /// <returns></returns>
        public byte[] Pack() {
            using (MemoryStream ms = new MemoryStream()) {
                using (BinaryWriter bw = new BinaryWriter(ms)) {
                    bw.Write(_publicKey);
                }
                return ms.ToArray();
            }
        }

        /// <summary>
        /// Populates this object with the data supplied, rebuilds our RSA algorithm.
        /// </summary>
        /// <param name="data"></param>
        public void Unpack(byte[] data) {
            using (MemoryStream ms = new MemoryStream(data)) {
                using (BinaryReader br = new BinaryReader(ms)) {
                    _publicKey = br.ReadString();
                }
            }
            _rsa = new RSACryptoServiceProvider();
            _rsa.FromXmlString(_publicKey);
        }

        public void JUnpack(byte[] data) {
            using (MemoryStream ms = new MemoryStream(data)) {
                using (BinaryReader br = new BinaryReader(ms)) {
                    int modlen = br.ReadInt32();
                    byte[] mod = br.ReadBytes(modlen);
                    int explen = br.ReadInt32();
                    byte[] exp = br.ReadBytes(explen);

                    _rsa = new RSACryptoServiceProvider();
                    var prm = new RSAParameters() {
                        Exponent = exp,
                        Modulus = mod
                    };
                    _rsa.ImportParameters(prm);
                }
            }
        }

        public void Dispose()
        {
            try
            {
                _rsa?.Clear();
                _rsa?.Dispose();
            }
            finally
            {
                _rsa = null;
            }

            _publicKey = null;
            _privateKey = null;
        }
    }
    #endregion

}
