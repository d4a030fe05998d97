/*
 * In-place spectral analysis of real samples held in double arrays. The window functions scale the
 * samples first. rdft then turns n real samples into interleaved complex bins: it runs cdft, a
 * complex radix-2 transform ending in bitrv2's bit-reversed reorder, and adds a real-input twiddle
 * pass. reFft, spectrum and autoPowerSpectrum reduce that output to magnitudes or power, and
 * reInvFft scales the inverse. The radix-2 passes assume n is a power of two.
 */
using System;

namespace NorteVex.HDDTestSequence
{
	public class Fft
	{
		/// <summary>
		/// Weights each of the first n samples with a periodic Hamming window (divides by n, not
		/// n-1): 0.08 at i = 0, rising to 1.0 at i = n/2.
		/// </summary>
		public static void hamWin(ref double[] a, int n)
		{
			for (int i = 0; i < n; i++)
			{
				a[i] = a[i] * (0.54 - 0.46 * Math.Cos(6.283185307179586 * (double)i / (double)n));
			}
		}

		/// <summary>
		/// Hann weights run from 0 at i = 0 to 1 at i = n/2, so the first sample is always zeroed.
		/// </summary>
		public static void hanWin(ref double[] a, int n)
		{
			for (int i = 0; i < n; i++)
			{
				a[i] = a[i] * (0.5 - 0.5 * Math.Cos(6.283185307179586 * (double)i / (double)n));
			}
		}

		/// <summary>
		/// Three-term cosine window: the weight is 0.42323+0.49755+0.07922 = 1.0 at i = n/2 and
		/// 0.0049 at i = 0.
		/// </summary>
		public static void blkHarrisWin(ref double[] a, int n)
		{
			for (int i = 0; i < n; i++)
			{
				a[i] = a[i] * (0.42323 - 0.49755 * Math.Cos(6.283185307179586 * (double)i / (double)n) + 0.07922 * Math.Cos(12.566370614359172 * (double)i / (double)n));
			}
		}

		/// <summary>
		/// Flat-top weights peak at about 1.0 at i = n/2 and dip slightly negative, to -0.0418 at i
		/// = 0.
		/// </summary>
		public static void flatTopWin(ref double[] a, int n)
		{
			for (int i = 0; i < n; i++)
			{
				a[i] = a[i] * (0.2810639 - 0.5208972 * Math.Cos(6.283185307179586 * (double)i / (double)n) + 0.1980399 * Math.Cos(12.566370614359172 * (double)i / (double)n));
			}
		}

		/// <summary>
		/// After the forward rdft, a[0] is the DC sum and a[2k], a[2k+1] hold bin k. Writes
		/// |X_k|²/n² into a[k], doubled for k ≥ 1 to fold in the negative frequencies. Writing in
		/// place is safe because every later read comes from index 2k or above. The Nyquist term in
		/// a[1] is overwritten, and entries from n/2 up keep the transform output.
		/// </summary>
		public static void autoPowerSpectrum(ref double[] a, int n)
		{
			Fft.rdft(n, Math.Cos(3.141592653589793 / (double)n), Math.Sin(3.141592653589793 / (double)n), ref a);
			double norm = (double)n * (double)n;
			int pair = 0;
			int bin = 0;
			a[bin] = (a[pair] * a[pair]) / norm;
			pair = 2;
			bin = 1;
			while (pair < n)
			{
				a[bin] = 2.0 * (a[pair] * a[pair] + a[pair + 1] * a[pair + 1]) / norm;
				pair += 2;
				bin++;
			}
		}

		/// <summary>
		/// Same packing without the factor 2; at pair 0 the a[1] term is skipped, so the Nyquist
		/// value stays out of bin 0.
		/// </summary>
		public static void spectrum(ref double[] a, int n)
		{
			Fft.rdft(n, Math.Cos(3.141592653589793 / (double)n), Math.Sin(3.141592653589793 / (double)n), ref a);
			double norm = (double)n * (double)n;
			int pair = 0;
			int bin = 0;
			while (pair < n)
			{
				a[bin] = (a[pair] * a[pair] + (pair == 0 ? 0.0 : a[pair + 1] * a[pair + 1])) / norm;
				pair += 2;
				bin++;
			}
		}

		/// <summary>
		/// Produces single-sided amplitudes. A cosine of amplitude A on bin k transforms to about
		/// A·n/2, so dividing by n/2 returns A, while DC is divided by n. The upper half is zeroed,
		/// leaving bins 0 to n/2-1.
		/// </summary>
		public static void reFft(ref double[] a, int n)
		{
			Fft.rdft(n, Math.Cos(3.141592653589793 / (double)n), Math.Sin(3.141592653589793 / (double)n), ref a);
			a[0] = Math.Abs(a[0] / (double)n);
			for (int i = 1; i < a.Length / 2; i++)
			{
				a[i] = Math.Sqrt((double)(Math.Pow(a[i * 2], 2.0) + Math.Pow(a[i * 2 + 1], 2.0))) / ((double)n / 2.0);
			}
			for (int j = n / 2; j < a.Length; j++)
			{
				a[j] = 0.0;
			}
		}

		public static void reInvFft(ref double[] a, int n)
		{
			// A negative sine selects rdft's inverse path.
			Fft.rdft(n, Math.Cos(3.141592653589793 / (double)n), -Math.Sin(3.141592653589793 / (double)n), ref a);
			for (int i = 0; i <= n - 1; i++)
			{
				a[i] *= 2.0 / (double)n;
			}
		}

		/// <summary>
		/// Moves the n/2 interleaved complex values into bit-reversed index order. reversed is a
		/// bit-reversed counter: the while loop clears its top set bits and then adds the next bit.
		/// With n = 16, complex value 1 swaps with 4 and 3 with 6.
		/// </summary>
		private static void bitrv2(int n, ref double[] a)
		{
			int quarter = n >> 2;
			int half = quarter << 1;
			int last = n - 2;
			int reversed = 0;
			for (int i = 0; i <= half - 4; i += 4)
			{
				if (i < reversed)
				{
					double xr = a[i];
					double xi = a[i + 1];
					a[i] = a[reversed];
					a[i + 1] = a[reversed + 1];
					a[reversed] = xr;
					a[reversed + 1] = xi;
				}
				else if (i > reversed)
				{
					int mirror = last - i;
					int mirrorReversed = last - reversed;
					double xr = a[mirror];
					double xi = a[mirror + 1];
					a[mirror] = a[mirrorReversed];
					a[mirror + 1] = a[mirrorReversed + 1];
					a[mirrorReversed] = xr;
					a[mirrorReversed + 1] = xi;
				}
				int partner = half + reversed;
				double xr1 = a[i + 2];
				double xi1 = a[i + 3];
				a[i + 2] = a[partner];
				a[i + 3] = a[partner + 1];
				a[partner] = xr1;
				a[partner + 1] = xi1;
				int bit = quarter;
				while (reversed >= bit)
				{
					reversed -= bit;
					bit >>= 1;
				}
				reversed += bit;
			}
		}

		/// <summary>
		/// Each pass halves span, and doubling the incoming angle gives the twiddle for one complex
		/// step, e.g. 4π/n on the first pass when rdft passes 2π/n.
		/// </summary>
		private static void cdft(int n, double wr, double wi, ref double[] a)
		{
			int span = n;
			while (span > 4)
			{
				int half = span >> 1;
				double wkr = 1.0;
				double wki = 0.0;
				double wdr = 1.0 - 2.0 * wi * wi;
				double wdi = 2.0 * wi * wr;
				double ss = 2.0 * wdi;
				wr = wdr;
				wi = wdi;
				for (int i = 0; i <= n - span; i += span)
				{
					int partner = i + half;
					double xr = a[i] - a[partner];
					double xi = a[i + 1] - a[partner + 1];
					a[i] += a[partner];
					a[i + 1] += a[partner + 1];
					a[partner] = xr;
					a[partner + 1] = xi;
					xr = a[i + 2] - a[partner + 2];
					xi = a[i + 3] - a[partner + 3];
					a[i + 2] += a[partner + 2];
					a[i + 3] += a[partner + 3];
					a[partner + 2] = wdr * xr - wdi * xi;
					a[partner + 3] = wdr * xi + wdi * xr;
				}
				for (int j = 4; j <= half - 4; j += 4)
				{
					// Advances wk and wd two complex steps with a trig recurrence instead of
					// calling Cos and Sin.
					wkr -= ss * wdi;
					wki += ss * wdr;
					wdr -= ss * wki;
					wdi += ss * wkr;
					for (int i = j; i <= n - span + j; i += span)
					{
						int partner = i + half;
						double xr = a[i] - a[partner];
						double xi = a[i + 1] - a[partner + 1];
						a[i] += a[partner];
						a[i + 1] += a[partner + 1];
						a[partner] = wkr * xr - wki * xi;
						a[partner + 1] = wkr * xi + wki * xr;
						xr = a[i + 2] - a[partner + 2];
						xi = a[i + 3] - a[partner + 3];
						a[i + 2] += a[partner + 2];
						a[i + 3] += a[partner + 3];
						a[partner + 2] = wdr * xr - wdi * xi;
						a[partner + 3] = wdr * xi + wdi * xr;
					}
				}
				span = half;
			}
			// The last span-4 stage has twiddle 1, so it is a plain sum and difference.
			if (span > 2)
			{
				for (int i = 0; i <= n - 4; i += 4)
				{
					double xr = a[i] - a[i + 2];
					double xi = a[i + 1] - a[i + 3];
					a[i] += a[i + 2];
					a[i + 1] += a[i + 3];
					a[i + 2] = xr;
					a[i + 3] = xi;
				}
			}
			if (n > 4)
			{
				Fft.bitrv2(n, ref a);
			}
		}

		/// <summary>
		/// With wi ≥ 0, runs cdft and then splits the result into real-input bins; with wi &lt; 0,
		/// undoes that split and then runs cdft. The double-angle formulas turn cos/sin of π/n into
		/// cos/sin of 2π/n.
		/// </summary>
		private static void rdft(int n, double wr, double wi, ref double[] a)
		{
			if (n > 4)
			{
				double wkr = 0.0;
				double wki = 0.0;
				double wdr = wi * wi;
				double wdi = wi * wr;
				double ss = 4.0 * wdi;
				double xi;
				wr = 1.0 - 2.0 * wdr;
				wi = 2.0 * wdi;
				if (wi >= 0.0)
				{
					Fft.cdft(n, wr, wi, ref a);
					// a[0] becomes the DC sum and a[1] the Nyquist term.
					xi = a[0] - a[1];
					a[0] += a[1];
					a[1] = xi;
				}
				// Pairs index i with its mirror n-i, walking inward from both ends.
				for (int i = (n >> 1) - 4; i >= 4; i -= 4)
				{
					int mirror = n - i;
					double xr = a[i + 2] - a[mirror - 2];
					xi = a[i + 3] + a[mirror - 1];
					double yr = wdr * xr - wdi * xi;
					double yi = wdr * xi + wdi * xr;
					a[i + 2] -= yr;
					a[i + 3] -= yi;
					a[mirror - 2] += yr;
					a[mirror - 1] -= yi;
					wkr += ss * wdi;
					wki += ss * (0.5 - wdr);
					xr = a[i] - a[mirror];
					xi = a[i + 1] + a[mirror + 1];
					yr = wkr * xr - wki * xi;
					yi = wkr * xi + wki * xr;
					a[i] -= yr;
					a[i + 1] -= yi;
					a[mirror] += yr;
					a[mirror + 1] -= yi;
					wdr += ss * wki;
					wdi += ss * (0.5 - wkr);
				}
				int last = n - 2;
				double lastXr = a[2] - a[last];
				xi = a[3] + a[last + 1];
				double lastYr = wdr * lastXr - wdi * xi;
				double lastYi = wdr * xi + wdi * lastXr;
				a[2] -= lastYr;
				a[3] -= lastYi;
				a[last] += lastYr;
				a[last + 1] -= lastYi;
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
				// Sizes of 2 or 4 need no twiddles.
				if (wi < 0.0)
				{
					a[1] = 0.5 * (a[0] - a[1]);
					a[0] -= a[1];
				}
				if (n > 2)
				{
					double xr = a[0] - a[2];
					double xi = a[1] - a[3];
					a[0] += a[2];
					a[1] += a[3];
					a[2] = xr;
					a[3] = xi;
				}
				if (wi >= 0.0)
				{
					double xi = a[0] - a[1];
					a[0] += a[1];
					a[1] = xi;
				}
			}
		}

		public Fft()
		{
		}
	}
}
