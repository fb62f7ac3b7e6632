// Stand-in for the SDK's CMS (CAdES-BES) signing and verifying with GOST keys, through BouncyCastle.
using Org.BouncyCastle.Asn1;
using Org.BouncyCastle.Asn1.Cms;
using Org.BouncyCastle.Asn1.Ess;
using Org.BouncyCastle.Asn1.Pkcs;
using Org.BouncyCastle.Asn1.X509;
using Org.BouncyCastle.Cms;
using Org.BouncyCastle.Crypto;
using Org.BouncyCastle.X509;
using Org.BouncyCastle.Utilities.Collections;
using Attribute = Org.BouncyCastle.Asn1.Cms.Attribute;
using AttributeTable = Org.BouncyCastle.Asn1.Cms.AttributeTable;

namespace ACSPClientApp
{
	public static class Cms
	{
		/// <summary>
		/// A CMS SignedData over the data with the certificate in it. With an external digest the
		/// data is the hash of the content, which is then detached. Without signed attributes the
		/// signature is over the content itself.
		/// </summary>
		public static byte[] Sign(AsymmetricKeyParameter key, X509Certificate certificate, byte[] data, bool detached, bool signedAttributes, bool isExternalDigest, bool addSignCertV2)
		{
			var gost = Gost.Of(key);
			var attributes = new Dictionary<DerObjectIdentifier, object>();
			if (isExternalDigest)
				attributes[CmsAttributes.MessageDigest] = new Attribute(CmsAttributes.MessageDigest, new DerSet(new DerOctetString(data)));
			if (addSignCertV2) {
				var id = new EssCertIDv2(new AlgorithmIdentifier(gost.DigestOid), gost.Digest(certificate.GetEncoded()),
					new IssuerSerial(new GeneralNames(new GeneralName(certificate.IssuerDN)), new DerInteger(certificate.SerialNumber)));
				attributes[PkcsObjectIdentifiers.IdAASigningCertificateV2] = new Attribute(PkcsObjectIdentifiers.IdAASigningCertificateV2, new DerSet(new SigningCertificateV2(new[] { id })));
			}
			var generator = new CmsSignedDataGenerator();
			var attributeGenerator = signedAttributes || isExternalDigest || addSignCertV2 ? new DefaultSignedAttributeTableGenerator(new AttributeTable(attributes)) : null;
			generator.AddSigner(key, certificate, gost.KeyOid.Id, gost.DigestOid.Id, attributeGenerator, null);
			generator.AddCertificates(CollectionUtilities.CreateStore(new[] { certificate }));
			var content = new CmsProcessableByteArray(isExternalDigest ? Array.Empty<byte>() : data);
			return generator.Generate(content, !detached && !isExternalDigest).GetEncoded();
		}

		/// <summary>
		/// Checks every signature of a SignedData against the certificate in it; a detached one
		/// against the given content. The signers' certificates come back through signers.
		/// </summary>
		public static bool Verify(byte[] signature, byte[] detachedContent, out List<X509Certificate> signers)
		{
			var signed = detachedContent == null ? new CmsSignedData(signature) : new CmsSignedData(new CmsProcessableByteArray(detachedContent), signature);
			var certificates = signed.GetCertificates();
			signers = new List<X509Certificate>();
			var all = signed.GetSignerInfos().GetSigners();
			foreach (var signer in all) {
				var certificate = certificates.EnumerateMatches(signer.SignerID).FirstOrDefault();
				if (certificate == null || !Verify(signer, certificate))
					return false;
				signers.Add(certificate);
			}
			return all.Count > 0;
		}

		/// <summary>A content that does not match its signed digest fails the check, as a wrong signature does.</summary>
		static bool Verify(SignerInformation signer, X509Certificate certificate)
		{
			try {
				return signer.Verify(certificate);
			} catch (CmsException) {
				return false;
			}
		}
	}
}
