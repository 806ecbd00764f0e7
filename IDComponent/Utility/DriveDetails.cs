// A backup drive as the INI keeps it: the drive (PortableDrive) and "<name> [<letter>]\b<type>" (PortableNameAndType).
namespace IDComponent.Utility
{
    public enum DriveConnectionType { Local, Network }

    public class DriveDetails
    {
        public string Path { get; set; }
        public string Name { get; set; }
        public DriveConnectionType DriveConnectionType { get; set; }

        /// <summary>Types "WifiMap" and "NetworkDrive" are network drives, the others local.</summary>
        public static DriveDetails ParseDriveString(string drive, string nameAndType)
        {
            string[] parts = (nameAndType ?? string.Empty).Split('\b');
            string type = parts.Length > 1 ? parts[1] : string.Empty;
            return new DriveDetails
            {
                Path = drive ?? string.Empty,
                Name = parts[0],
                DriveConnectionType = type == "WifiMap" || parts[0].StartsWith("NetworkDrive") ? DriveConnectionType.Network : DriveConnectionType.Local
            };
        }
    }
}
