// Stand-in for Rebex HTTPS (Rebex.Net.HttpRequestCreator, HttpRequest, TlsVersion, SslCertificateValidationEventArgs and
// Rebex.Security.Certificates), a paid library for Windows CE: requests go through the framework's HttpWebRequest and the
// server certificate is handed to the ValidatingCertificate handlers, which accept or reject it.
using System;
using System.IO;
using System.Net;
using System.Net.Security;
using System.Security.Cryptography.X509Certificates;
using Rebex.Security.Certificates;

namespace Rebex.Net
{
    [Flags]
    public enum TlsVersion { None = 0, TLS10 = 1, TLS11 = 2, TLS12 = 4 }

    public class HttpRequestSettings
    {
        public TlsVersion SslAllowedVersions = TlsVersion.TLS10 | TlsVersion.TLS11 | TlsVersion.TLS12;
    }

    public class SslCertificateValidationEventArgs : EventArgs
    {
        internal bool Accepted;
        internal SslCertificateValidationEventArgs(string serverName, CertificateChain chain) { ServerName = serverName; CertificateChain = chain; }
        public string ServerName { get; private set; }
        public CertificateChain CertificateChain { get; private set; }
        public void Accept() { Accepted = true; }
        public void Reject() { Accepted = false; }
    }

    public class HttpRequestCreator
    {
        public event EventHandler<SslCertificateValidationEventArgs> ValidatingCertificate;
        public HttpRequestSettings Settings = new HttpRequestSettings();

        /// <summary>Rebex hooks WebRequest.Create here; this program only calls Create, so nothing else is routed.</summary>
        public void Register() { }

        public HttpRequest Create(string url)
        {
            var tls = (SecurityProtocolType)0;
            if ((Settings.SslAllowedVersions & TlsVersion.TLS10) != 0) tls |= SecurityProtocolType.Tls;
            if ((Settings.SslAllowedVersions & TlsVersion.TLS11) != 0) tls |= SecurityProtocolType.Tls11;
            if ((Settings.SslAllowedVersions & TlsVersion.TLS12) != 0) tls |= SecurityProtocolType.Tls12;
            // This sets the process-wide ServicePointManager.SecurityProtocol, so it also changes
            // every later framework web request of the program; Rebex negotiates TLS in its own
            // stack and leaves that setting alone.
            ServicePointManager.SecurityProtocol = tls;
            var req = (HttpWebRequest)WebRequest.CreateDefault(new Uri(url));
            req.ServerCertificateValidationCallback = (s, cert, chain, errors) => Validate(req.Host, cert, errors);
            return new HttpRequest(req);
        }

        private bool Validate(string host, X509Certificate cert, SslPolicyErrors errors)
        {
            var handler = ValidatingCertificate;
            if (handler == null) return errors == SslPolicyErrors.None;
            var e = new SslCertificateValidationEventArgs(host, new CertificateChain(new X509Certificate2(cert), errors));
            handler(this, e);
            return e.Accepted;
        }
    }

    public class HttpRequest
    {
        private readonly HttpWebRequest _req;
        internal HttpRequest(HttpWebRequest req) { _req = req; }
        public string Method { get { return _req.Method; } set { _req.Method = value; } }
        public string ContentType { get { return _req.ContentType; } set { _req.ContentType = value; } }
        public long ContentLength { get { return _req.ContentLength; } set { _req.ContentLength = value; } }
        public bool KeepAlive { get { return _req.KeepAlive; } set { _req.KeepAlive = value; } }
        public ICredentials Credentials { get { return _req.Credentials; } set { _req.Credentials = value; } }
        public WebHeaderCollection Headers { get { return _req.Headers; } }
        public Stream GetRequestStream() { return _req.GetRequestStream(); }
        public WebResponse GetResponse() { return _req.GetResponse(); }
    }
}

namespace Rebex.Security.Certificates
{
    public enum ValidationOptions { None = 0 }

    public class ValidationResult
    {
        internal ValidationResult(bool valid) { Valid = valid; }
        public bool Valid { get; private set; }
    }

    public class Certificate
    {
        private readonly X509Certificate2 _cert;
        internal Certificate(X509Certificate2 cert) { _cert = cert; }
        public string Thumbprint { get { return _cert.Thumbprint; } }
    }

    public class CertificateChain
    {
        private readonly SslPolicyErrors _errors;
        internal CertificateChain(X509Certificate2 leaf, SslPolicyErrors errors) { LeafCertificate = new Certificate(leaf); _errors = errors; }
        public Certificate LeafCertificate { get; private set; }

        /// <summary>Valid when the framework found the chain trusted and issued to the server the request went to.</summary>
        public ValidationResult Validate(string serverName, ValidationOptions options) { return new ValidationResult(_errors == SslPolicyErrors.None); }
    }
}
