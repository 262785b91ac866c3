/*
 * Holds a device's network settings and converts them to and from a fixed 15-byte record: byte 0
 * is the automatic-address flag, bytes 1-4 the address, 5-8 the mask, 9-12 the gateway and 13-14
 * the port in platform byte order. parseInfo reads that layout and getDataBytes writes it.
 */
using System;
using System.Text;

namespace NewAccessSetting
{
    public class DevInfo
    {
        public PackageHeader header { get; set; }
        public uint devId { get; set; }
        public Byte[] headerBytes { get; set; }
        public bool autoIp { get; set; }
        public string ip { get; set; }
        public string netmask { get; set; }
        public string gateway { get; set; }
        public UInt16 port { get; set; }

        private string toIp(byte[] data, int start)
        {
            return string.Format("{0}.{1}.{2}.{3}",data[start],data[start+1],data[start+2],data[start+3]);
        }

        private byte[] toIpBytes(string ip)
        {
            byte[] result = new byte[4];
            // Expects dotted-quad text; fewer than four parts or a part above 255 makes this
            // throw.
            string[] ips = ip.Split('.');
            result[0] = byte.Parse(ips[0]);
            result[1] = byte.Parse(ips[1]);
            result[2] = byte.Parse(ips[2]);
            result[3] = byte.Parse(ips[3]);

            return result;
        }

        public void parseInfo(byte[] data)
        {
            // Any value other than 1 means a fixed address.
            autoIp = data[0] == 1;
            ip = toIp(data, 1);
            netmask = toIp(data, 5);
            gateway = toIp(data, 9);
            port = BitConverter.ToUInt16(data, 13);
        }

        public byte[] getDataBytes()
        {
            //size固定为15
            byte[] result = new byte[15];

            result[0] = (byte)((autoIp)?1:0);
            // With automatic addressing the address bytes stay zero and the strings are not
            // parsed.
            if (!autoIp)
            {
                Array.Copy(toIpBytes(ip), 0, result, 1, 4);
                Array.Copy(toIpBytes(netmask), 0, result, 5, 4);
                Array.Copy(toIpBytes(gateway), 0, result, 9, 4);
            }
            Array.Copy(BitConverter.GetBytes(port), 0, result, 13, 2);
            
            return result;
        }

        public override bool Equals(object obj)
        {
            DevInfo other = obj as DevInfo;
            if (other != null)
            {
                // Port, header, devId and headerBytes are not compared; with automatic addressing
                // only the flag matters.
                if (other.autoIp == autoIp)
                {
                    if (!autoIp)
                        return (ip.Equals(other.ip)&&netmask.Equals(other.netmask)&&gateway.Equals(other.gateway));
                    return true;
                }
            }
            return false;
        }
    }
}
