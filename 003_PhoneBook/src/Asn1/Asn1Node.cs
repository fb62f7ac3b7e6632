/*
 * Enumerations for ASN.1 identifiers: the tag class and form hold the values of the class bits and
 * the constructed bit, and the universal node types give the standard universal tag numbers.
 */
using System.Buffers.Binary;
using System.Numerics;

namespace Asn1
{
    public enum Asn1TagClass : byte
    {
        Universal = 0,
        Application = 1,
        ContextDefined = 2,
        Private = 3,
    }

    // Primitive, Constructed
    public enum Asn1TagForm : byte
    {
        Primitive = 0,
        Constructed = 1,
    }

    public enum Asn1UniversalNodeType
    {
        /// <summary>
        /// Unknown and BERReserved share value 0, so Enum.ToString on a zero tag may return either
        /// name.
        /// </summary>
        Unknown = 0,
        BERReserved = 0,
        Boolean = 1,
        Integer = 2,
        BitString = 3,
        OctetString = 4,
        Null = 5,
        ObjectId = 6,
        Real = 9,
        Utf8String = 12,
        Sequence = 16,
        Set = 17,
        NumericString = 18,
        PrintableString = 19,
        T61String = 20,
        Ia5String = 22,
        UtcTime = 23
    }
}
