using System;


namespace SmartcardInterfaceTool.SmartCard
{
    /// <summary>
    /// Pairs a setup card type with the chipset it is written to.
    /// </summary>
    public abstract class CardType
    {
        protected SetupCardTypeID _id;
        protected Chipset _chipset;

        /// <summary>
        /// LgMachineSetup and LgSetup share 0xC5, so ToString of 0xC5 may return either name.
        /// </summary>
        public enum AllCardTypes : byte
        {
            Class1User = 0xA1,
            Class2User = 0xA2,
            Class3User = 0xA3,
            User = 0xAC,
            Debit = 0xAD,
            Account = 0xAE,
            Login = 0xAF,
            SetPrice = 0xB0,
            HyperCreditSetup = 0xB2,
            SetClock = 0xB3,
            SetMachine = 0xB4,
            SetCycles = 0xB5,
            CtsSetup = 0xB6,
            DingSetup = 0xB7,
            RetroSetup = 0xB8,
            MaytagGen2MachineSetup = 0xB9,
            DatamasterSetup = 0xBA,
            MaytagGen2SimpleSetup = 0xBB,
            DoorAccessReaderSetup = 0xBC,
            DoorAccessUserListSetup = 0xBD,
            DoorAccessTimeRange = 0xBE,
            TransferSetup = 0xBF,
            LgMachineSetup = 0xC5,
            AdvantechSetup = 0xC0,
            MdcMachineSetup = 0xC1,
            Reset = 0xC2,
            LanguageSetup = 0xC3,
            ResetSetup = 0xC4,
            LgSetup = 0xC5,
            QuantumMachineSetup = 0xC6,
            MaytagMarlinSetupCard = 0xC7,
            WascomatGen7SetupCard = 0xC8,
            OurTest = 0xD0,
            MachineDataCollection = 0xD2,
            CtsDataCollection = 0xD3,
            CtsManualDataCollection = 0xD4,
            AccountDataCollection = 0xD5,
            BackupAccountCollection = 0xD6,
            MaytagGen2DataCollection = 0xD7,
            DatamasterDataCollection = 0xD8,
            GenericDataCollection = 0xD9,
            TransactionDataCollection = 0xDA,
            DoorAccessReaderCollection = 0xDB,
            DoorAccessPcCollection = 0xDC,
            FactoryTest = 0xE0,
            Service = 0xE1,
            TimeCard = 0xE2,
            WhiteList = 0x91,
            CtsAutospit = 0x99,
            SamrSetup = 0x9A,
            ReflashReader = 0xFF
        }

        /// <summary>
        /// Values match AllCardTypes where a name exists, so a cast between the two enums keeps the
        /// meaning. Blank and WascomatXOver have no AllCardTypes name, and Unassigned shares 0xFF
        /// with ReflashReader.
        /// </summary>
        public enum SetupCardTypeID : byte
        {
            Blank = 0x00,
            CashCTS = 0xB6,
            MaytagGen2SetupCard = 0xB9,
            MdcMachineSetupCard = 0xC1,
            LGMachineSetupCard = 0xC5,
            QuantumMachineSetupCard = 0xC6,
            MaytagMarlinSetupCard = 0xC7,
            WascomatGen7SetupCard = 0xC8,
            WascomatXOver = 0xC9,
            Unassigned = 0xFF
        }

        public CardType(Chipset chipset, SetupCardTypeID id)
        {
            _id = id;
            _chipset = chipset;
        }

        public SetupCardTypeID Type { get { return _id; } }

        /// <summary>
        /// Convert the card's ID into a human-readable string.
        /// </summary>
        /// <param name="id">value to find in the AllCardTypes enumeration</param>
        /// <returns>a User-readable version of the name</returns>
        public static string GetCardTypeName(byte id)
        {
            // A byte with no enum name gives a decimal string, such as 0x11 giving "17". That
            // string has no capitals and comes back unchanged.
            return GetCardTypeName(((AllCardTypes)id).ToString());
        }

        public static string GetCardTypeName(SetupCardTypeID id)
        {
            // Blank gives "0" and WascomatXOver gives "201", because those values are not in
            // AllCardTypes. Unassigned keeps its own name, as 0xFF there is ReflashReader.
            return GetCardTypeName(id == SetupCardTypeID.Unassigned ? id.ToString() : ((AllCardTypes)id).ToString());
        }

        /// <summary>
        /// "MdcMachineSetup" becomes "Mdc Machine Setup". The loop starts at index 1 so no space
        /// goes before the first letter. Runs of capitals get a space before each one.
        /// </summary>
        public static string GetCardTypeName(string typeName)
        {
            // Insert a space before each uppercase letter
            for (int i = 1; i < typeName.Length; i++)
            {
                if (typeName[i] >= 'A' && typeName[i] <= 'Z')
                {
                    typeName = typeName.Insert(i, " ");
                    i += 1; // Skip past the space before continuing the loop (i now points to the uppercase character)
                }
            }

            return typeName;
        }
    }
}
