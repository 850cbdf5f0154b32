/*
 * Uploads report files and instrument status to HTTP endpoints through Rebex HTTP requests.
 * uploadReport reads a report as text, encodes it as UTF-16, passes it through
 * SimpleEncryption.Encrypt into a fixed temp file, and POSTs those bytes with the original file
 * name in the query string. uploadInstrumentStatus sends a bodyless PUT whose query string carries
 * the instrument fields. Both attach CustomCertificateVerifier to the request creator, so a server
 * certificate is accepted when its chain validates or its leaf thumbprint is listed. Every upload
 * reuses the same temp file path.
 */
using System;
using System.IO;
using System.Net;
using Rebex.Net;
using Rebex.Security.Certificates;
using System.Collections.Generic;
using System.Security.Cryptography.X509Certificates;
using Cylavel.Common;

namespace Cylavel.Library
{
    public class AWSServices
    {
        /// <summary>
        /// Read once when the type is first used; WriteEncryptedBinaryFile creates the folder if it
        /// is missing.
        /// </summary>
        private static readonly string TEMP_FOLDER_PATH = Configuration.TempFolder;
        /// <summary>
        /// A fixed name, so each report upload replaces the previous temp file.
        /// </summary>
        private const string TEMP_REPORT_FILENAME = "report.bin";
        /// <summary>
        /// Passed to SimpleEncryption.Encrypt as the starting byte for every report.
        /// </summary>
        private const byte STARTING_XOR_BYTE = 147;

        /// <summary>
        /// Any exception is swallowed, so the caller cannot tell whether the upload succeeded.
        /// </summary>
        public static void uploadReport(string reportFileNameWithPath)
        {
            try
            {
                string fileContent = ReadFile(reportFileNameWithPath);
                // The returned path is the temp file; its encrypted bytes form the body, while the
                // query string below still uses the original report's file name.
                string reportFileName = WriteEncryptedBinaryFile(fileContent);
                HttpRequestCreator creator = new HttpRequestCreator();
                creator.ValidatingCertificate += new EventHandler<SslCertificateValidationEventArgs>(
                    CustomCertificateVerifier.CustomCertificateValidator);
                creator.Register();
                creator.Settings.SslAllowedVersions = TlsVersion.TLS10 | TlsVersion.TLS11 | TlsVersion.TLS12;
                string url = Configuration.Instance.ReportUploadUrl;
                string postUrl = string.Format("{0}/{1}?{2}={3}", url, "uploadreport", "reportName", Path.GetFileName(reportFileNameWithPath));
                HttpRequest req = creator.Create(postUrl);
                req.Method = "POST";
                req.ContentType = "application/xml";
                req.KeepAlive = true;
                req.Credentials = CredentialCache.DefaultCredentials;
                req.Headers.Add("x-api-key", "REPORT_API_KEY_PLACEHOLDER");

                // literal copy from MemoryStream to ServerStream
                // copy from data to a memory stream
                MemoryStream memStream = new MemoryStream();
                StreamWriter reqStreamWriter = new StreamWriter(memStream);
                FileStream postDataStream = new FileStream(reportFileName, FileMode.Open, FileAccess.Read);
                // The file is buffered in memory in 1 KB chunks so its total length is known
                // before the request stream is opened.
                byte[] tempBuffer = new byte[1024];
                int i = 0;
                while ((i = postDataStream.Read(tempBuffer, 0, tempBuffer.Length)) != 0)
                {
                    memStream.Write(tempBuffer, 0, i);
                }
                // cleanup
                postDataStream.Close();
                reqStreamWriter.Flush();
                // ContentLength has to be set before GetRequestStream is called.
                req.ContentLength = memStream.Length;

                using (Stream serverStream = req.GetRequestStream())
                {
                    // WriteTo copies the whole buffer regardless of the stream's current Position.
                    memStream.WriteTo(serverStream);
                }
                //cleanup
                reqStreamWriter.Close();
                memStream.Close();

                // The response body is not read; an error status or a rejected certificate throws
                // here and ends in the catch below.
                req.GetResponse();
                creator.ValidatingCertificate -= new EventHandler<SslCertificateValidationEventArgs>(
                    CustomCertificateVerifier.CustomCertificateValidator);
            }
            catch (Exception)
            {
                // catch failure, don't hold anything up here
            }
        }

        public static void uploadInstrumentStatus(string apiRev, string serial, string model, string firmwareRev)
        {
            try
            {
                HttpRequestCreator creator = new HttpRequestCreator();
                creator.ValidatingCertificate += new EventHandler<SslCertificateValidationEventArgs>(
                    CustomCertificateVerifier.CustomCertificateValidator);
                creator.Register();
                creator.Settings.SslAllowedVersions = TlsVersion.TLS10 | TlsVersion.TLS11 | TlsVersion.TLS12;
                // Example: apiRev "2", serial "A1", model "M", firmwareRev "1.0" give
                // ".../prod/updateinstrumentstatus?apirev=2&serial=A1&model=M&firmwarerev=1.0";
                // values are inserted as given, without escaping.
                string putUrl = "https://status.example/prod";
                putUrl += "/" + "updateinstrumentstatus";
                putUrl += "?";
                putUrl += "apirev=";
                putUrl += apiRev;
                putUrl += "&";
                putUrl += "serial=";
                putUrl += serial;
                putUrl += "&";
                putUrl += "model=";
                putUrl += model;
                putUrl += "&";
                putUrl += "firmwarerev=";
                putUrl += firmwareRev;

				var req = creator.Create(putUrl);
                req.Method = "PUT";
                req.KeepAlive = true;
                req.Credentials = CredentialCache.DefaultCredentials;
                req.Headers.Add("x-api-key", "STATUS_API_KEY_PLACEHOLDER");

                req.GetResponse();
                creator.ValidatingCertificate -= new EventHandler<SslCertificateValidationEventArgs>(
                    CustomCertificateVerifier.CustomCertificateValidator);
            }
            catch (Exception)
            {
                // catch failure, don't hold anything up here
            }
        }

        /// <summary>
        /// The whole file is loaded into one string; StreamReader picks the encoding from a byte
        /// order mark and otherwise reads UTF-8.
        /// </summary>
        private static string ReadFile(string fileName)
        {
            string fileContent = "";
            using (StreamReader sr = new StreamReader(fileName))
            {
                fileContent = sr.ReadToEnd();
            }
            return fileContent;
        }

        private static string WriteEncryptedBinaryFile(string str)
        {
            string path = Path.Combine(TEMP_FOLDER_PATH, TEMP_REPORT_FILENAME);
            if (!Directory.Exists(TEMP_FOLDER_PATH))
            {
                Directory.CreateDirectory(TEMP_FOLDER_PATH);
            }

            // The old file is deleted first because FileMode.OpenOrCreate does not truncate, so a
            // shorter report would otherwise leave trailing bytes from a longer one.
            if (File.Exists(path))
            {
                File.Delete(path);
            }
            using (BinaryWriter sw = new BinaryWriter(new FileStream(path, FileMode.OpenOrCreate)))
            {
                // Encoding.Unicode is UTF-16 little-endian, so "AB" becomes 41 00 42 00 before
                // encryption.
                byte[] bytesToEncrypt = System.Text.Encoding.Unicode.GetBytes(str);
                byte[] encryptedBytes = SimpleEncryption.Encrypt(bytesToEncrypt, STARTING_XOR_BYTE);
                sw.Write(encryptedBytes);
            }
            return path;
        }

        internal static class CustomCertificateVerifier
        {
            /// <summary>
            /// Static, so it is shared by every request in the process.
            /// </summary>
            private static List<string> TrustedThumbprints = new List<string>();

            public static void CustomCertificateValidator(Object sender, SslCertificateValidationEventArgs e)
            {
                // The chain is checked against the requested server name; a chain that validates
                // is accepted without consulting the thumbprint list.
                ValidationResult result = e.CertificateChain.Validate(e.ServerName, ValidationOptions.None);
                if (result.Valid)
                {
                    e.Accept();
                    return;
                }

                // Fallback: a chain that fails validation is still accepted when the leaf
                // certificate's thumbprint is in TrustedThumbprints.
                Certificate leaf = e.CertificateChain.LeafCertificate;
                if (TrustedThumbprints.Contains(leaf.Thumbprint))
                {
                    e.Accept();
                    return;
                }

                // Rejecting makes the pending request throw, and both upload methods swallow that
                // exception.
                e.Reject();
            }
        }
    }
}
