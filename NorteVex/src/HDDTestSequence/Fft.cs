using System;

namespace NorteVex.HDDTestSequence
{
	/// <summary>
	/// Real-input FFT helpers working in place. a must hold n entries and n must be a power of two.
	/// </summary>
	public class Fft
	{
		/// <summary>
		/// Windows use i/n, so the last point does not repeat the first.
		/// </summary>
		public static void hamWin(ref double[] a, int n)
		{
			for (int i = 0; i < n; i++)
			{
				a[i] = a[i] * (0.54 - 0.46 * Math.Cos(6.283185307179586 * (double)i / (double)n));
			}
		}

		public static void hanWin(ref double[] a, int n)
		{
			for (int i = 0; i < n; i++)
			{
				a[i] = a[i] * (0.5 - 0.5 * Math.Cos(6.283185307179586 * (double)i / (double)n));
			}
		}

		public static void blkHarrisWin(ref double[] a, int n)
		{
			for (int i = 0; i < n; i++)
			{
				a[i] = a[i] * (0.42323 - 0.49755 * Math.Cos(6.283185307179586 * (double)i / (double)n) + 0.07922 * Math.Cos(12.566370614359172 * (double)i / (double)n));
			}
		}

		public static void flatTopWin(ref double[] a, int n)
		{
			for (int i = 0; i < n; i++)
			{
				a[i] = a[i] * (0.2810639 - 0.5208972 * Math.Cos(6.283185307179586 * (double)i / (double)n) + 0.1980399 * Math.Cos(12.566370614359172 * (double)i / (double)n));
			}
		}

		/// <summary>
		/// Squared bin magnitudes divided by n². Every bin after the first is doubled for a
		/// one-sided spectrum.
		/// </summary>
		public static void autoPowerSpectrum(ref double[] a, int n)
		{
			Fft.rdft(n, Math.Cos(3.141592653589793 / (double)n), Math.Sin(3.141592653589793 / (double)n), ref a);
			double num = (double)n * (double)n;
			int num2 = 0;
			int num3 = 0;
			a[num3] = (a[num2] * a[num2]) / (double)num;
			num2 = 2;
			num3 = 1;
			while (num2 < n)
			{
				a[num3] = 2.0 * (a[num2] * a[num2] + a[num2 + 1] * a[num2 + 1]) / (double)num;
				num2 += 2;
				num3++;
			}
		}

		public static void spectrum(ref double[] a, int n)
		{
			Fft.rdft(n, Math.Cos(3.141592653589793 / (double)n), Math.Sin(3.141592653589793 / (double)n), ref a);
			double num = (double)n * (double)n;
			int num2 = 0;
			int num3 = 0;
			while (num2 < n)
			{
				a[num3] = (a[num2] * a[num2] + (num2 == 0 ? 0.0 : a[num2 + 1] * a[num2 + 1])) / (double)num;
				num2 += 2;
				num3++;
			}
		}

		/// <summary>
		/// After rdft, a[2k] and a[2k+1] are bin k. Writing a[k] is safe because it reads only
		/// indices above k, which are not yet overwritten. The 2/n scaling turns a unit cosine at
		/// bin 1 with n=8 into 1.
		/// </summary>
		public static void reFft(ref double[] a, int n)
		{
			Fft.rdft(n, Math.Cos(3.141592653589793 / (double)n), Math.Sin(3.141592653589793 / (double)n), ref a);
			a[0] = Math.Abs(a[0] / (double)n);
			for (int i = 1; i < a.Length / 2; i++)
			{
				a[i] = Math.Sqrt((double)(Math.Pow(a[i * 2], 2.0) + Math.Pow(a[i * 2 + 1], 2.0))) / ((double)n / 2.0);
			}
			// Upper half is zeroed so later peak searches see only magnitudes.
			for (int j = n / 2; j < a.Length; j++)
			{
				a[j] = 0.0;
			}
		}

		/// <summary>
		/// The negative sine selects the inverse path in rdft. The 2/n factor undoes the forward
		/// scaling.
		/// </summary>
		public static void reInvFft(ref double[] a, int n)
		{
			Fft.rdft(n, Math.Cos(3.141592653589793 / (double)n), -Math.Sin(3.141592653589793 / (double)n), ref a);
			for (int i = 0; i <= n - 1; i++)
			{
				a[i] *= 2.0 / (double)n;
			}
		}

		/// <summary>
		/// Bit-reversal reordering of complex pairs, done after the butterflies.
		/// </summary>
		private static void bitrv2(int n, ref double[] a)
		{
			int num = n >> 2;
			int num2 = num << 1;
			int num3 = n - 2;
			int num4 = 0;
			for (int i = 0; i <= num2 - 4; i += 4)
			{
				if (i < num4)
				{
					double num5 = a[i];
					double num6 = a[i + 1];
					a[i] = a[num4];
					a[i + 1] = a[num4 + 1];
					a[num4] = num5;
					a[num4 + 1] = num6;
				}
				else if (i > num4)
				{
					int num7 = num3 - i;
					int num8 = num3 - num4;
					double num5 = a[num7];
					double num6 = a[num7 + 1];
					a[num7] = a[num8];
					a[num7 + 1] = a[num8 + 1];
					a[num8] = num5;
					a[num8 + 1] = num6;
				}
				int num9 = num2 + num4;
				double num5_ = a[i + 2];
				double num6_ = a[i + 3];
				a[i + 2] = a[num9];
				a[i + 3] = a[num9 + 1];
				a[num9] = num5_;
				a[num9 + 1] = num6_;
				int num10 = num;
				while (num4 >= num10)
				{
					num4 -= num10;
					num10 >>= 1;
				}
				num4 += num10;
			}
		}

		/// <summary>
		/// Complex transform over n/2 interleaved pairs. Twiddles advance by recurrence, so
		/// rounding builds up with stage length.
		/// </summary>
		private static void cdft(int n, double wr, double wi, ref double[] a)
		{
			int num = n;
			while (num > 4)
			{
				int num2 = num >> 1;
				double num3 = 1.0;
				double num4 = 0.0;
				double num5 = 1.0 - 2.0 * wi * wi;
				double num6 = 2.0 * wi * wr;
				double num7 = 2.0 * num6;
				wr = num5;
				wi = num6;
				for (int i = 0; i <= n - num; i += num)
				{
					int num8 = i + num2;
					double num9 = a[i] - a[num8];
					double num10 = a[i + 1] - a[num8 + 1];
					a[i] += a[num8];
					a[i + 1] += a[num8 + 1];
					a[num8] = num9;
					a[num8 + 1] = num10;
					num9 = a[i + 2] - a[num8 + 2];
					num10 = a[i + 3] - a[num8 + 3];
					a[i + 2] += a[num8 + 2];
					a[i + 3] += a[num8 + 3];
					a[num8 + 2] = num5 * num9 - num6 * num10;
					a[num8 + 3] = num5 * num10 + num6 * num9;
				}
				for (int j = 4; j <= num2 - 4; j += 4)
				{
					num3 -= num7 * num6;
					num4 += num7 * num5;
					num5 -= num7 * num4;
					num6 += num7 * num3;
					for (int i = j; i <= n - num + j; i += num)
					{
						int num8 = i + num2;
						double num9 = a[i] - a[num8];
						double num10 = a[i + 1] - a[num8 + 1];
						a[i] += a[num8];
						a[i + 1] += a[num8 + 1];
						a[num8] = num3 * num9 - num4 * num10;
						a[num8 + 1] = num3 * num10 + num4 * num9;
						num9 = a[i + 2] - a[num8 + 2];
						num10 = a[i + 3] - a[num8 + 3];
						a[i + 2] += a[num8 + 2];
						a[i + 3] += a[num8 + 3];
						a[num8 + 2] = num5 * num9 - num6 * num10;
						a[num8 + 3] = num5 * num10 + num6 * num9;
					}
				}
				num = num2;
			}
			if (num > 2)
			{
				for (int i = 0; i <= n - 4; i += 4)
				{
					double num9 = a[i] - a[i + 2];
					double num10 = a[i + 1] - a[i + 3];
					a[i] += a[i + 2];
					a[i + 1] += a[i + 3];
					a[i + 2] = num9;
					a[i + 3] = num10;
				}
			}
			if (n > 4)
			{
				Fft.bitrv2(n, ref a);
			}
		}

		/// <summary>
		/// wr and wi are cos and sin of π/n, and the sign of wi selects the direction. Forward runs
		/// the complex transform before the real split; inverse runs it after. For n ≤ 4 the work
		/// is done directly.
		/// </summary>
		private static void rdft(int n, double wr, double wi, ref double[] a)
		{
			if (n > 4)
			{
				double num = 0.0;
				double num2 = 0.0;
				double num3 = wi * wi;
				double num4 = wi * wr;
				double num5 = 4.0 * num4;
				double num6;
				wr = 1.0 - 2.0 * num3;
				wi = 2.0 * num4;
				if (wi >= 0.0)
				{
					Fft.cdft(n, wr, wi, ref a);
					num6 = a[0] - a[1];
					a[0] += a[1];
					a[1] = num6;
				}
				for (int i = (n >> 1) - 4; i >= 4; i -= 4)
				{
					int num7 = n - i;
					double num8 = a[i + 2] - a[num7 - 2];
					num6 = a[i + 3] + a[num7 - 1];
					double num9 = num3 * num8 - num4 * num6;
					double num10 = num3 * num6 + num4 * num8;
					a[i + 2] -= num9;
					a[i + 3] -= num10;
					a[num7 - 2] += num9;
					a[num7 - 1] -= num10;
					num += num5 * num4;
					num2 += num5 * (0.5 - num3);
					num8 = a[i] - a[num7];
					num6 = a[i + 1] + a[num7 + 1];
					num9 = num * num8 - num2 * num6;
					num10 = num * num6 + num2 * num8;
					a[i] -= num9;
					a[i + 1] -= num10;
					a[num7] += num9;
					a[num7 + 1] -= num10;
					num3 += num5 * num2;
					num4 += num5 * (0.5 - num);
				}
				int num11 = n - 2;
				double num12 = a[2] - a[num11];
				num6 = a[3] + a[num11 + 1];
				double num13 = num3 * num12 - num4 * num6;
				double num14 = num3 * num6 + num4 * num12;
				a[2] -= num13;
				a[3] -= num14;
				a[num11] += num13;
				a[num11 + 1] -= num14;
				if (wi < 0.0)
				{
					a[1] = 0.5 * (a[0] - a[1]);
					a[0] -= a[1];
					Fft.cdft(n, wr, wi, ref a);
					return;
				}
			}
			else
			{
				if (wi < 0.0)
				{
					a[1] = 0.5 * (a[0] - a[1]);
					a[0] -= a[1];
				}
				if (n > 2)
				{
					double num12 = a[0] - a[2];
					double num13 = a[1] - a[3];
					a[0] += a[2];
					a[1] += a[3];
					a[2] = num12;
					a[3] = num13;
				}
				if (wi >= 0.0)
				{
					double num6 = a[0] - a[1];
					a[0] += a[1];
					a[1] = num6;
				}
			}
		}

		public Fft()
		{
		}
	}
}
