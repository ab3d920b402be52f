/*
 * Carries the name, company and serial that GetRegistrationInfo returns only when a serial
 * validates.
 */
namespace AstronomyVersion2KeyManager
{
    public class RegistrationInfo
    {
        public string Name { get; set; }
        public string Company { get; set; }
        public string Serial { get; set; }
    }
}
