/* Stand-in for AESDLL.dll, the crypto library that VelviBex's MA security step
 * (003 AuthenticationSecurity.cs) imports. It does the work with OpenSSL's libcrypto:
 * SHA_exec is SHA-256, HMAC_exec is HMAC-SHA-256, AES_CBC is AES-128 in CBC mode with a zero
 * IV and no padding (the caller's lengths are multiples of 16). Reached through the
 * <dllmap dll="AESDLL.dll"> in VelviBex.exe.config. */
#include <openssl/evp.h>
#include <openssl/hmac.h>
#include <openssl/sha.h>

void SHA_exec(const unsigned char *text, int text_len, unsigned char *hash)
{
	SHA256(text, (size_t)text_len, hash);
}

void HMAC_exec(const unsigned char *text, int text_len, const unsigned char *key, int key_len,
	       unsigned char *digest)
{
	unsigned int len = 0;
	HMAC(EVP_sha256(), key, key_len, text, (size_t)text_len, digest, &len);
}

/* flg: 1 encrypts, 0 decrypts sec_len bytes of sec_adr into bpOut with the 16-byte key. */
void AES_CBC(int flg, const unsigned char *sec_adr, unsigned short sec_len, const unsigned char *key,
	     unsigned char *bpOut)
{
	static const unsigned char iv[16];
	int len = 0;
	EVP_CIPHER_CTX *ctx = EVP_CIPHER_CTX_new();
	if (ctx == NULL)
		return;
	if (EVP_CipherInit_ex(ctx, EVP_aes_128_cbc(), NULL, key, iv, flg ? 1 : 0) == 1) {
		EVP_CIPHER_CTX_set_padding(ctx, 0);
		if (EVP_CipherUpdate(ctx, bpOut, &len, sec_adr, sec_len) == 1)
			EVP_CipherFinal_ex(ctx, bpOut + len, &len);
	}
	EVP_CIPHER_CTX_free(ctx);
}
