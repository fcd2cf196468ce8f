/*
 * Describes a card image by its metadata, with CardImage adding the encoded data. Identity is the
 * CardImageID alone, so lists can be de-duplicated by ID regardless of the other fields. The
 * nested Filter holds the criteria that LocalRepository uses to narrow a tag list.
 */
using System;

namespace SmartcardInterfaceTool.ImageProvider
{
    public class CardImageTag: IEquatable<CardImageTag>
    {
        public string CardImageID { get; set; }
        public string Name { get; set; }
        public string MachineTypeName { get; set; }
        public string MachineMake { get; set; }
        public string LaundryType { get; set; }
        public string CardTypeID { get; set; }
        public string CreateUser { get; set; }
        public string AccountName { get; set; }
        public DateTime CreateTime { get; set; }
        public string CustomerCode { get; set; }
        public int NumberOfRecords { get; set; }
        public int DataLength { get; set; }

        /// <summary>
        /// Hashes only CardImageID to agree with Equals; a null CardImageID throws
        /// NullReferenceException here, so Distinct and hash-based collections need every ID set.
        /// </summary>
        public override int GetHashCode()
        {
            return CardImageID.GetHashCode();
        }

        public override bool Equals(object other)
        {
            if (other == null)
                return false;

            // A CardImage passes the is-check, so an image and a tag with the same ID compare
            // equal.
            return other is CardImageTag && Equals((CardImageTag)other);
        }

        public bool Equals(CardImageTag other)
        {
            if (other == null)
                return false;

            return CardImageID == other.CardImageID;
        }

        public override string ToString()
        {
            return Name;
        }

        public class Filter
        {
            public string MachineMake { get; set; }
            public string LaundryType { get; set; }
            public string CreateUser { get; set; }

            public Filter(string make, string type, string user)
            {
                MachineMake = make;
                LaundryType = type;
                CreateUser = user;
            }
        }
    }

    public class CardImage: CardImageTag
    {
        public string Base64EncodedData { get; set; }
    }
}
