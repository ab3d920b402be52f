using System;
using SeriousBit.Ellipter;

namespace AstronomyVersion2KeyManager
{
    public class Manager
    {
        private readonly SerialsManager _manager;

        /// <summary>
        /// Constructor
        /// </summary>
        public Manager()
        {
            // https://www.seriousbit.com/
            _manager = new SerialsManager
            {
                PrivateKey = Globals.PrivateKey,
                PublicKey = Globals.PublicKey
            };
        }

        /// <summary>
        /// Creates custom user key.
        /// </summary>
        /// <param name="name"></param>
        /// <param name="company"></param>
        /// <returns></returns>
        public string CreateKey(string name, string company)
        {
            // The "$$$" separator must match the split in GetRegistrationInfo. A name or company
            // containing "$$$" gives a key that never validates, and a null part joins as empty
            // text.
            var key = name + "$$$" + company;
            var hash = Crc16.Calculate(key);
            var serial = _manager.CreateSerial(hash, key);

            // Dashes for: 8FQZB-68KFC-YZ9SA-BNK8N
            if (5 < (serial.Length - 1))
                for (int i = 0; (5 * (i + 1) + i) < serial.Length; i++)
                {
                    // Each dash shifts later positions by one, so dashes go in at 5, 11, 17: a
                    // 20-character serial becomes four groups of five with no trailing dash.
                    serial = serial.Insert(5 * (i + 1) + i, "-");
                }

            return serial;
        }

        /// <summary>
        /// Tests custom user entry license name, company and key.  
        /// If valid, function returns instance of RegistrationInfo. 
        /// If invalid, null is returned.  
        /// </summary>
        /// <param name="name"></param>
        /// <param name="company"></param>
        /// <param name="serial"></param>
        /// <returns></returns>
        public RegistrationInfo GetRegistrationInfo(string name, string company, string serial)
        {
            RegistrationInfo serialInfo = null;

            // Use the Custom Developer Key (not the developer's private/public key) 
            var manager = new SerialsManager(Globals.DeveloperName, Globals.DeveloperKey)
            {
                PublicKey = Globals.PublicKey
            };

            if (manager.IsValid(serial))
            {
                // information is received if the serial is valid
                var info = manager.GetInfo(serial);
                var items = info.Split(new[] { "$$$" }, StringSplitOptions.None);

                // The match is exact and case-sensitive, so a null name or company never matches.
                if ((items.Length == 2) && (items[0].Equals(name)) && (items[1].Equals(company)))
                {
                    serialInfo = new RegistrationInfo
                    {
                        Name = name,
                        Company = company,
                        Serial = serial
                    };
                }
            }

            return serialInfo;
        }
    }
}
