// Stand-in for the SDK's CMS enveloping with GOST keys: an EnvelopedData whose content is
// encrypted with GOST 28147-89 (CFB) under a random key, which goes to the recipient as a GOST
// R 34.10 key transport: a key agreement (VKO GOST R 34.10-2012) of the sender's key with the
// recipient's, GOST 28147-89 key wrap with MAC. Built on BouncyCastle's primitives.
using Org.BouncyCastle.Asn1;
using Org.BouncyCastle.Asn1.Cms;
using Org.BouncyCastle.Asn1.CryptoPro;
using Org.BouncyCastle.Asn1.X509;
using Org.BouncyCastle.Crypto;
using Org.BouncyCastle.Crypto.Agreement;
using Org.BouncyCastle.Crypto.Digests;
using Org.BouncyCastle.Crypto.Engines;
using Org.BouncyCastle.Crypto.Macs;
using Org.BouncyCastle.Crypto.Parameters;
using Org.BouncyCastle.Security;
using Org.BouncyCastle.X509;

namespace ACSPClientApp
{
	public static class Envelope
	{
		static readonly DerObjectIdentifier Gost28147 = CryptoProObjectIdentifiers.GostR28147Gcfb;
		static readonly DerObjectIdentifier ParamSet = CryptoProObjectIdentifiers.ID_Gost28147_89_CryptoPro_A_ParamSet;

		/// <summary>Encrypts the data for the recipient's certificate; the key agreement is made with the sender's key pair.</summary>
		public static byte[] Encrypt(byte[] data, X509Certificate recipient, AsymmetricCipherKeyPair sender)
		{
			var random = new SecureRandom();
			byte[] contentKey = SecureRandom.GetNextBytes(random, 32), iv = SecureRandom.GetNextBytes(random, 8), ukm = SecureRandom.GetNextBytes(random, 8);
			var keyEncryptionKey = Agree(sender.Private, recipient.GetPublicKey(), ukm);
			var transport = new DerSequence(
				new DerSequence(new DerOctetString(Crypt(true, keyEncryptionKey, contentKey)), new DerOctetString(Mac(keyEncryptionKey, ukm, contentKey))),
				new DerTaggedObject(false, 0, new DerSequence(ParamSet,
					new DerTaggedObject(false, 0, SubjectPublicKeyInfoFactory.CreateSubjectPublicKeyInfo(sender.Public)), new DerOctetString(ukm))));
			var recipientInfo = new KeyTransRecipientInfo(new RecipientIdentifier(new IssuerAndSerialNumber(recipient.CertificateStructure)),
				recipient.CertificateStructure.SubjectPublicKeyInfo.Algorithm, new DerOctetString(transport));
			var content = new EncryptedContentInfo(CmsObjectIdentifiers.Data, new AlgorithmIdentifier(Gost28147, new Gost28147Parameters(new DerOctetString(iv), ParamSet)),
				new BerOctetString(Cfb(true, contentKey, iv, data)));
			var enveloped = new EnvelopedData(null, new DerSet(new RecipientInfo(recipientInfo)), content, (Asn1Set)null);
			return new ContentInfo(CmsObjectIdentifiers.EnvelopedData, enveloped).GetEncoded();
		}

		/// <summary>Decrypts an EnvelopedData made for the certificate with the recipient's private key.</summary>
		public static byte[] Decrypt(byte[] envelopedData, X509Certificate recipient, AsymmetricKeyParameter key)
		{
			var enveloped = EnvelopedData.GetInstance(ContentInfo.GetInstance(envelopedData).Content);
			var ours = new IssuerAndSerialNumber(recipient.CertificateStructure);
			var info = enveloped.RecipientInfos.Cast<Asn1Encodable>().Select(r => RecipientInfo.GetInstance(r).Info).OfType<KeyTransRecipientInfo>()
				.FirstOrDefault(r => ours.Equals(r.RecipientIdentifier.ID)) ?? throw new Java.Lang.Exception("The message is not for this certificate.");
			var transport = Asn1Sequence.GetInstance(info.EncryptedKey.GetOctets());
			var wrapped = Asn1Sequence.GetInstance(transport[0]);
			var parameters = Asn1Sequence.GetInstance(Asn1TaggedObject.GetInstance(transport[1]), false);
			var senderKey = PublicKeyFactory.CreateKey(SubjectPublicKeyInfo.GetInstance(Asn1TaggedObject.GetInstance(parameters[1]), false));
			var ukm = Asn1OctetString.GetInstance(parameters[2]).GetOctets();
			var keyEncryptionKey = Agree(key, senderKey, ukm);
			var contentKey = Crypt(false, keyEncryptionKey, Asn1OctetString.GetInstance(wrapped[0]).GetOctets());
			if (!Mac(keyEncryptionKey, ukm, contentKey).SequenceEqual(Asn1OctetString.GetInstance(wrapped[1]).GetOctets()))
				throw new Java.Lang.Exception("The content key does not match its MAC.");
			var content = enveloped.EncryptedContentInfo;
			var iv = Gost28147Parameters.GetInstance(content.ContentEncryptionAlgorithm.Parameters).IV.GetOctets();
			return Cfb(false, contentKey, iv, content.EncryptedContent.GetOctets());
		}

		static byte[] Agree(AsymmetricKeyParameter privateKey, AsymmetricKeyParameter publicKey, byte[] ukm)
		{
			var agreement = new ECVkoAgreement(new Gost3411_2012_256Digest());
			agreement.Init(new ParametersWithUkm(privateKey, ukm));
			var result = new byte[agreement.AgreementSize];
			agreement.CalculateAgreement(publicKey, result, 0);
			return result;
		}

		static ICipherParameters Key(byte[] key) => new ParametersWithSBox(new KeyParameter(key), Gost28147Engine.GetSBox("E-A"));

		/// <summary>GOST 28147-89 in simple replacement (ECB) over whole blocks.</summary>
		static byte[] Crypt(bool encrypt, byte[] key, byte[] data)
		{
			var engine = new Gost28147Engine();
			engine.Init(encrypt, Key(key));
			var result = new byte[data.Length];
			for (int i = 0; i < data.Length; i += 8)
				engine.ProcessBlock(data, i, result, i);
			return result;
		}

		static byte[] Mac(byte[] key, byte[] iv, byte[] data)
		{
			var mac = new Gost28147Mac();
			mac.Init(new ParametersWithIV(new KeyParameter(key), iv));
			mac.BlockUpdate(data, 0, data.Length);
			var result = new byte[mac.GetMacSize()];
			mac.DoFinal(result, 0);
			return result;
		}

		static byte[] Cfb(bool encrypt, byte[] key, byte[] iv, byte[] data)
		{
			var cipher = CipherUtilities.GetCipher("GOST28147/CFB/NoPadding");
			cipher.Init(encrypt, new ParametersWithIV(Key(key), iv));
			return cipher.DoFinal(data);
		}
	}
}
