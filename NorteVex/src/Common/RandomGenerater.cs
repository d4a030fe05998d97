/*
 * Produces pseudo-random doubles in [0,1) with the Mersenne Twister scheme, keeping its 624-word
 * state in static fields so every instance draws from one shared sequence. initRandomValue fills
 * the state from a seed; GetDoubleRndNum regenerates all words whenever the index runs past the
 * table, seeding with 4357 on first use, then tempers one word and scales it.
 */
namespace NorteVex.Common
{
    /// <summary>
    /// 乱数を生成する
    /// </summary>
    public class RandomGenerater
    {
        // 既存のCのソースのメンバ変数を変更しないように static にする。
        private static  ulong[] mt = new ulong[N];
        /// <summary>
        /// N+1 marks a state that has never been seeded, while N means the table is used up and
        /// must be regenerated.
        /// </summary>
        private static int mti = N+1;

        const int N          = (624);          
        const int M          = (397);
        const ulong MATRIX_A   = 0x9908b0dfUL;
        const ulong UPPER_MASK = 0x80000000UL;
        const ulong LOWER_MASK = 0x7fffffffUL;
        const ulong TEMPERING_MASK_B = 0x9d2c5680UL;
        const ulong TEMPERING_MASK_C = 0xefc60000UL;

        public RandomGenerater()
        {
        }

        /// <summary>
        /// Random値初期化
        /// </summary>
        /// <param name="seed">シード</param>
        public void initRandomValue(ulong seed)
        {
            for(int i=0; i<N; i++)
	        {
	            // Each word takes the upper 16 bits of two successive congruential values, the
	            // first in its high half and the second shifted into its low half.
	            mt[i] = seed & 0xffff0000UL; 
	            seed = 69069 * seed + 1; 
	            mt[i] |= (seed & 0xffff0000UL) >> 16; 
	            seed = 69069 * seed + 1;
	        }
	        mti = N;
	    }


        /// <summary>
        /// 浮動小数0〜1.0の値を取得する。
        /// 元々は別の関数を返していたが、アプリに組み込むため、そちらを返す
        /// 既存のCのソース：genrand_generate
        /// </summary>
        public double GetDoubleRndNum()
        {
	        ulong y;
	        ulong[] mag01 = new ulong[2];

	        /* mag01[x] = x * MATRIX_A  for x=0,1 */
	        mag01[0] = 0x0UL;
	        mag01[1] = MATRIX_A;

	        if (mti >= N) { /* generate N words at one time */
	            int kk;

	            if (mti == N+1)   /* if init_genrand() has not been called, */
	                initRandomValue(4357UL); /* a default initial seed is used */

	            for (kk=0; kk<N-M; kk++) {
	                y = (mt[kk]&UPPER_MASK)|(mt[kk+1]&LOWER_MASK);
	                mt[kk] = mt[kk+M] ^ (y >> 1) ^ mag01[y & 0x1UL];
	            }
	            // The second loop wraps around, reading mt[kk+(M-N)] from the start of the table,
	            // which has already been refreshed.
	            for (;kk<N-1;kk++) {
	                y = (mt[kk]&UPPER_MASK)|(mt[kk+1]&LOWER_MASK);
	                mt[kk] = mt[kk+(M-N)] ^ (y >> 1) ^ mag01[y & 0x1UL];
	            }
	            y = (mt[N-1]&UPPER_MASK)|(mt[0]&LOWER_MASK);
	            mt[N-1] = mt[M-1] ^ (y >> 1) ^ mag01[y & 0x1UL];

	            mti = 0;
	        }
  
	        y = mt[mti++];
	        y ^= TEMPERING_SHIFT_U(y);
	        y ^= TEMPERING_SHIFT_S(y) & TEMPERING_MASK_B;
	        y ^= TEMPERING_SHIFT_T(y) & TEMPERING_MASK_C;
	        y ^= TEMPERING_SHIFT_L(y);

            // State words stay within 32 bits, so dividing by 2^32 keeps the result below 1.0.
            return (y) * (1.0/4294967296.0); 
            /* divided by 2^32 */
        }

        private ulong TEMPERING_SHIFT_U(ulong y)
        { return (y >> 11); }	
        private ulong TEMPERING_SHIFT_S(ulong y)
        { return (y << 7); }
        private ulong TEMPERING_SHIFT_T(ulong y)
        { return (y << 15); }
        private ulong TEMPERING_SHIFT_L(ulong y)
        { return (y >> 18); }
    
    }
}
