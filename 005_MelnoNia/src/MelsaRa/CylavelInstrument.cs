namespace MelsaRa
{
    /// <summary>
    /// An instrument the remote software connects to: its name, address and ports.
    /// </summary>
    public class CylavelInstrument
    {
        public string Name;
        public string IP;
        public string URL;
        public bool UseURL;
        public int HTTPPort;
        public int ControlPort;
        public int UpdatePort;
    }
}
