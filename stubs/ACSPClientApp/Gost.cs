// Stand-in for the SDK's GOST provider: the algorithms of each provider type (GOST R 34.10-2001,
// R 34.10-2012 256 and 512 bits with their R 34.11 hashes), key pairs and certificates, through
// BouncyCastle.
using Org.BouncyCastle.Asn1;
using Org.BouncyCastle.Asn1.CryptoPro;
using Org.BouncyCastle.Asn1.Rosstandart;
using Org.BouncyCastle.Asn1.X509;
using Org.BouncyCastle.Crypto;
using Org.BouncyCastle.Crypto.Generators;
using Org.BouncyCastle.Crypto.Operators;
using Org.BouncyCastle.Crypto.Parameters;
using Org.BouncyCastle.Math;
using Org.BouncyCastle.Security;
using Org.BouncyCastle.X509;

namespace ACSPClientApp
{
	/// <summary>The algorithms of one provider type.</summary>
	public sealed class Gost
	{
		public string SignatureAlgorithm { get; }
		public string DigestAlgorithm { get; }
		public DerObjectIdentifier DigestOid { get; }
		public DerObjectIdentifier KeyParameters { get; }
		public DerObjectIdentifier KeyOid { get; }

		Gost(string signature, string digest, DerObjectIdentifier digestOid, DerObjectIdentifier keyParameters, DerObjectIdentifier keyOid)
		{
			KeyOid = keyOid;
			SignatureAlgorithm = signature;
			DigestAlgorithm = digest;
			DigestOid = digestOid;
			KeyParameters = keyParameters;
		}

		public static readonly Gost R2001 = new Gost("GOST3411WITHECGOST3410", "GOST3411",
			CryptoProObjectIdentifiers.GostR3411, CryptoProObjectIdentifiers.GostR3410x2001CryptoProA, CryptoProObjectIdentifiers.GostR3410x2001);
		public static readonly Gost R2012Short = new Gost("GOST3411-2012-256WITHECGOST3410-2012-256", "GOST3411-2012-256",
			RosstandartObjectIdentifiers.id_tc26_gost_3411_12_256, RosstandartObjectIdentifiers.id_tc26_gost_3410_12_256_paramSetA, RosstandartObjectIdentifiers.id_tc26_gost_3410_12_256);
		public static readonly Gost R2012Long = new Gost("GOST3411-2012-512WITHECGOST3410-2012-512", "GOST3411-2012-512",
			RosstandartObjectIdentifiers.id_tc26_gost_3411_12_512, RosstandartObjectIdentifiers.id_tc26_gost_3410_12_512_paramSetA, RosstandartObjectIdentifiers.id_tc26_gost_3410_12_512);

		/// <summary>The algorithms that go with a key: by its curve, 512-bit keys are GOST R 34.10-2012 long.</summary>
		public static Gost Of(AsymmetricKeyParameter key)
		{
			var parameters = ((ECKeyParameters)key).Parameters;
			if (parameters.N.BitLength > 256)
				return R2012Long;
			return parameters is ECGost3410Parameters gost && gost.DigestParamSet.Equals(CryptoProObjectIdentifiers.GostR3411) ? R2001 : R2012Short;
		}

		public byte[] Digest(byte[] data) => DigestUtilities.CalculateDigest(DigestAlgorithm, data);

		public AsymmetricCipherKeyPair GenerateKeyPair()
		{
			var generator = new ECKeyPairGenerator("ECGOST3410");
			var domain = new ECNamedDomainParameters(KeyParameters, ECGost3410NamedCurves.GetByOid(KeyParameters));
			generator.Init(new ECKeyGenerationParameters(new ECGost3410Parameters(domain, KeyParameters, DigestOid, null), new SecureRandom()));
			return generator.GenerateKeyPair();
		}

		/// <summary>A certificate for the key pair signed by itself, valid for a year from now.</summary>
		public X509Certificate SelfSignedCertificate(string name, AsymmetricCipherKeyPair keyPair)
		{
			var subject = new X509Name("CN=" + name);
			var generator = new X509V3CertificateGenerator();
			generator.SetSerialNumber(BigInteger.ValueOf(DateTime.UtcNow.Ticks));
			generator.SetIssuerDN(subject);
			generator.SetSubjectDN(subject);
			generator.SetNotBefore(DateTime.UtcNow.AddMinutes(-1));
			generator.SetNotAfter(DateTime.UtcNow.AddYears(1));
			generator.SetPublicKey(keyPair.Public);
			generator.AddExtension(X509Extensions.KeyUsage, true, new KeyUsage(KeyUsage.DigitalSignature | KeyUsage.NonRepudiation | KeyUsage.KeyEncipherment));
			return generator.Generate(new Asn1SignatureFactory(SignatureAlgorithm, keyPair.Private, new SecureRandom()));
		}
	}
}
