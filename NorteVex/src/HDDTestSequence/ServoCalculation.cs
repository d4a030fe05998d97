/*
 * Holds one measurement's servo metrics: RRO, NRRO, stability, disk shift, PES min/max/average and
 * a 10-row table of FFT peaks. It also holds default ways to compute them from PES arrays, and
 * subclasses override single calculations. MeasurementServo chains the steps, which share state
 * through protected fields. Steps that read doStability or doNrro depend on call order, and
 * iFFT_NumOfSampling sets the length every FFT step uses. The parameterless constructor leaves the
 * sector, cycle, rpm and sample counts at 0.
 */
using NorteVex.Common;
using System;
using System.Text;
using System.Windows.Forms;

namespace NorteVex.HDDTestSequence
{
	public class ServoCalculation
	{
		protected double doRro;

		protected double doNrro;

		protected double doStability;

		protected double doDiskshift;

		/// <summary>
		/// Rows 0-4 take average-spectrum peaks and rows 5-9 raw-spectrum peaks; column 0 is
		/// frequency, column 1 magnitude.
		/// </summary>
		protected double[,] FftMagnPeak;

		protected int iNumOfServoSector;

		protected int iRpm;

		protected int iNumOfSampling;

		protected int iFFT_NumOfSampling;

		/// <summary>
		/// Multiplies FFT output only in window mode 0, the one branch whose gain is not 1.
		/// </summary>
		protected double doUnit;

		public double pUnit
		{
			get
			{
				return this.doUnit;
			}
			set
			{
				this.doUnit = value;
			}
		}

		/// <summary>
		/// GetDebugLog hands out this same builder, not a copy.
		/// </summary>
		protected StringBuilder DebugLog = new StringBuilder();

		protected byte byCycle;

		/// <summary>
		/// sMaxPES and sMinPES start at 0 in InitMember and only widen as AvaOfSector_Calculation
		/// sees samples. They therefore span every call since the last InitMember and always
		/// include 0.
		/// </summary>
		protected short sMaxPES;

		protected short sMinPES;

		protected double doAvgPES;

		public short pMaxPES
		{
			get
			{
				return this.sMaxPES;
			}
		}

		public short pMinPES
		{
			get
			{
				return this.sMinPES;
			}
		}

		public double pAvgPES
		{
			get
			{
				return this.doAvgPES;
			}
		}

		public double pRRO
		{
			get
			{
				return this.doRro;
			}
		}

		public double pNRRO
		{
			get
			{
				return this.doNrro;
			}
		}

		public double pStability
		{
			get
			{
				return this.doStability;
			}
		}

		public double pDiskShift
		{
			get
			{
				return this.doDiskshift;
			}
		}

		public StringBuilder GetDebugLog()
		{
			return this.DebugLog;
		}

		/// <summary>
		/// Returns the table itself, so later calculations change what callers hold.
		/// </summary>
		public double[,] GetFFTTopValues()
		{
			return this.FftMagnPeak;
		}

		public ServoCalculation()
		{
			this.InitMember();
		}

		public ServoCalculation(int NumOfSectorCount, byte Cycle, int DriveRpm, int NumOfSampling, int FFT_NumOfSampling)
		{
			this.InitMember();
			this.iNumOfServoSector = NumOfSectorCount;
			this.byCycle = Cycle;
			this.iRpm = DriveRpm;
			this.iNumOfSampling = NumOfSampling;
			this.iFFT_NumOfSampling = FFT_NumOfSampling;
		}

		/// <summary>
		/// Every constructor shown runs this. It clears results and the peak table but leaves the
		/// counts untouched.
		/// </summary>
		public virtual void InitMember()
		{
			this.pUnit = 1.0;
			this.doRro = 0.0;
			this.doNrro = 0.0;
			this.doStability = 0.0;
			this.doDiskshift = 0.0;
			this.FftMagnPeak = new double[10, 2];
			for (int i = 0; i < 10; i++)
			{
				this.FftMagnPeak[i, 0] = 0.0;
				this.FftMagnPeak[i, 1] = 0.0;
			}
			this.sMaxPES = 0;
			this.sMinPES = 0;
			this.doAvgPES = 0.0;
		}

		/// <summary>
		/// Ignores its array and derives RRO from the stored values as √(stability² − NRRO²), e.g.
		/// 5 and 3 give 4, so both must be computed first.
		/// </summary>
		public virtual void RRO_Calculatioin(ref double[] doWaveData)
		{
			this.doRro = Math.Sqrt(Math.Pow(this.doStability, 2.0) - Math.Pow(this.doNrro, 2.0));
		}

		public virtual void RRO_Calculatioin(ref double[] doSumOfPES, ref double[] doGapOfTrk)
		{
			// Virtual dispatch sends the first array to whichever one-array override the instance
			// has.
			this.RRO_Calculatioin(ref doSumOfPES);
		}

		/// <summary>
		/// Expects revolution-major data, where sample b of sector i sits at i +
		/// b·iNumOfServoSector. Each sector's sample variance comes from sums as (Σx² − (Σx)²/c)/(c
		/// − 1); the values 1, 2, 3 give (14 − 12)/2 = 1. NRRO is the mean of the per-sector
		/// standard deviations, and byCycle must be at least 2 for a finite result.
		/// </summary>
		public virtual void NRRO_Calculatioin(ref double[] doWaveData)
		{
			double sum = 0.0;
			double sumOfSquares = 0.0;
			double sumOfDeviations = 0.0;
			double variance = 0.0;
			for (int i = 0; i < this.iNumOfServoSector; i++)
			{
				sum = 0.0;
				sumOfSquares = 0.0;
				for (byte b = 0; b < this.byCycle; b = (byte)(b + 1))
				{
					sum += doWaveData[i + (int)b * this.iNumOfServoSector];
				}
				for (byte b2 = 0; b2 < this.byCycle; b2 = (byte)(b2 + 1))
				{
					sumOfSquares += Math.Pow(doWaveData[i + (int)b2 * this.iNumOfServoSector], 2.0);
				}
				variance = Math.Pow(sum, 2.0) / (double)((float)this.byCycle);
				variance = sumOfSquares - variance;
				variance /= (double)(this.byCycle - 1);
				sumOfDeviations += Math.Sqrt(variance);
			}
			this.doNrro = sumOfDeviations / (double)this.iNumOfServoSector;
		}

		public virtual void NRRO_Calculatioin(ref double[] doAverageData, ref double[] doWaveData)
		{
			this.NRRO_Calculatioin(ref doWaveData);
		}

		/// <summary>
		/// Does nothing in this class; NiagaraServoCalculation supplies a body.
		/// </summary>
		public virtual void NRRO_Calculatioin(ushort usStartSector, ref double[] do_rro_GapOfTrack, ref int[] doPESVal)
		{
		}

		/// <summary>
		/// Sample standard deviation (n − 1 divisor) of the first iNumOfSampling values.
		/// </summary>
		public virtual void Stability_Calculatioin(ref double[] doWaveData)
		{
			double sum = 0.0;
			double sumOfSquares = 0.0;
			double mean = 0.0;
			for (int i = 0; i < this.iNumOfSampling; i++)
			{
				sum += doWaveData[i];
			}
			mean = sum / (double)this.iNumOfSampling;
			for (int j = 0; j < this.iNumOfSampling; j++)
			{
				sumOfSquares += Math.Pow(doWaveData[j] - mean, 2.0);
			}
			this.doStability = Math.Sqrt(sumOfSquares / ((double)this.iNumOfSampling - 1.0));
		}

		public virtual void Stability_Calculatioin(ref int[] iWaveData)
		{
		}

		/// <summary>
		/// Unscaled maximum over iIdx-iRange..iIdx+iRange; it starts from 0, so the result is never
		/// negative.
		/// </summary>
		public virtual void DiskShift_Calculatioin(int iIdx, int iRange, ref double[] doWaveData)
		{
			double max = 0.0;
			for (byte b = 0; b < iRange * 2 + 1; b = (byte)(b + 1))
			{
				max = ((doWaveData[iIdx - iRange + (int)b] > max) ? doWaveData[iIdx - iRange + (int)b] : max);
			}
			this.doDiskshift = max;
		}

		/// <summary>
		/// Windows the first iFFT_NumOfSampling values in place, then reFft leaves amplitudes in
		/// the lower half. Only mode 0 is rescaled: 2.3628 equals 1/0.42323, the window's constant
		/// term. All other modes skip pUnit, including values above 3, which apply no window.
		/// </summary>
		public virtual void FFT_Calculatioin(byte bWindowMode, ref double[] doWaveData)
		{
			double gain = 1.0;
			switch (bWindowMode)
			{
			case 0:
				Fft.blkHarrisWin(ref doWaveData, this.iFFT_NumOfSampling);
				gain = 2.362781463903421;
				break;
			case 1:
				Fft.flatTopWin(ref doWaveData, this.iFFT_NumOfSampling);
				break;
			case 2:
				Fft.hamWin(ref doWaveData, this.iFFT_NumOfSampling);
				break;
			case 3:
				Fft.hanWin(ref doWaveData, this.iFFT_NumOfSampling);
				break;
			}
			Fft.reFft(ref doWaveData, this.iFFT_NumOfSampling);
			if (gain != 1.0)
			{
				for (int i = 0; i < this.iFFT_NumOfSampling; i++)
				{
					doWaveData[i] *= gain * this.doUnit;
				}
			}
		}

		public virtual void FFT_Calculatioin(byte bWindowMode, ref int[] iWaveData, ref double[] doWaveData)
		{
			// Replaces the caller's array with a new one holding iFFT_NumOfSampling converted
			// values.
			doWaveData = new double[this.iFFT_NumOfSampling];
			for (int i = 0; i < this.iFFT_NumOfSampling; i++)
			{
				doWaveData[i] = (double)iWaveData[i];
			}
			this.FFT_Calculatioin(bWindowMode, ref doWaveData);
		}

		/// <summary>
		/// doWaveData holds each sector's byCycle samples back to back. The loop runs one index
		/// past the last sample. At each multiple of byCycle it stores the finished group's mean;
		/// at i = iNumOfSampling it stores the last group and breaks before reading that index.
		/// E.g. with byCycle 4, i = 4 stores the mean of indices 0-3 in slot 0.
		/// </summary>
		public virtual void AvaOfSector_Calculation(ref double[] doWaveData, ref double[] doAverageData)
		{
			double groupSum = 0.0;
			double cycleCount = (double)((float)this.byCycle);
			double num3 = doWaveData[0];
			double num4 = doWaveData[0];
			double totalSum = 0.0;
			for (int i = 0; i < this.iNumOfSampling + 1; i++)
			{
				if (i % (int)this.byCycle == 0 && i > 0)
				{
					doAverageData[i / (int)this.byCycle - 1] = groupSum / cycleCount;
					totalSum += groupSum;
					if (i == this.iNumOfSampling)
					{
						break;
					}
					groupSum = 0.0;
				}
				groupSum += doWaveData[i];
				// Comparisons use the double value; only the stored extreme is truncated to short.
				if (this.sMaxPES < doWaveData[i])
				{
					this.sMaxPES = (short)doWaveData[i];
				}
				if (this.sMinPES > doWaveData[i])
				{
					this.sMinPES = (short)doWaveData[i];
				}
			}
			this.doAvgPES = totalSum / (double)this.iNumOfSampling;
		}

		/// <summary>
		/// Uses the same grouping as AvaOfSector_Calculation and also records each sector's mean,
		/// max and min in stSecInf.
		/// </summary>
		public virtual void CalcPesWinData(ref double[] doSortedPES, ref double[] doAverageData, ref SecInfDat[] stSecInf)
		{
			int sector = 0;
			double groupSum = 0.0;
			double cycleCount = (double)((float)this.byCycle);
			double max = doSortedPES[0];
			double min = doSortedPES[0];
			for (int i = 0; i < this.iNumOfSampling + 1; i++)
			{
				if (i % (int)this.byCycle == 0 && i > 0)
				{
					sector = i / (int)this.byCycle - 1;
					doAverageData[sector] = groupSum / cycleCount;
					stSecInf[sector].m_doAvgPosDat = doAverageData[sector];
					stSecInf[sector].m_doMaxPosDat = max;
					stSecInf[sector].m_doMinPosDat = min;
					if (i == this.iNumOfSampling)
					{
						break;
					}
					groupSum = 0.0;
					// Max and min restart from the first sample of the next group.
					max = doSortedPES[i];
					min = doSortedPES[i];
				}
				groupSum += doSortedPES[i];
				if (max < doSortedPES[i])
				{
					max = doSortedPES[i];
				}
				if (min > doSortedPES[i])
				{
					min = doSortedPES[i];
				}
			}
		}

		public virtual void GetFFT_AverageTop5_Values(double doScale, ref double[] doWaveData, ref double[,] FftMagnPeek)
		{
			// binCount is half the current iFFT_NumOfSampling, which is 1024 during
			// MeasurementServo's swap.
			int binCount = this.iFFT_NumOfSampling / 2;
			double[] peakFreqs = new double[binCount];
			double[] peakMagnitudes = new double[binCount];
			int peakCount = 0;
			// Keeps strict local maxima from bin 3 to binCount − 2. The sort is ascending by
			// magnitude, carrying frequencies along, so the five largest sit at the end. Slots
			// past peakCount stay 0 and are sorted along with the peaks.
			for (int i = 3; i < binCount - 1; i++)
			{
				if (doWaveData[i] > doWaveData[i - 1] && doWaveData[i] > doWaveData[i + 1])
				{
					peakMagnitudes[peakCount] = doWaveData[i];
					peakFreqs[peakCount] = (double)i * doScale;
					peakCount++;
				}
			}
			Array.Sort<double, double>(peakMagnitudes, peakFreqs);
			int row = 0;
			for (int j = binCount; j > binCount - 5; j--)
			{
				FftMagnPeek[row, 0] = peakFreqs[j - 1];
				FftMagnPeek[row, 1] = peakMagnitudes[j - 1];
				row++;
			}
			Array.Clear(peakFreqs, 0, peakFreqs.Length);
			Array.Clear(peakMagnitudes, 0, peakMagnitudes.Length);
			peakFreqs = null;
			peakMagnitudes = null;
			Application.DoEvents();
			GC.Collect();
		}

		/// <summary>
		/// Walks peaks from the largest down and rejects any peak within ±tolerance of a multiple of
		/// the rotation frequency. Accepted peaks go into rows 5-9. Example: 7200 rpm, 200 sectors
		/// and 4096 samples give 120 Hz and ±5.86 Hz, which is one bin width.
		/// </summary>
		public virtual void GetFFT_SingleTop5_Values(double doScale, ref double[] doSingleData, ref double[] doAvgData, ref double[,] FftMagnPeek)
		{
			int binCount = this.iFFT_NumOfSampling / 2;
			double[] peakFreqs = new double[binCount];
			double[] peakMagnitudes = new double[binCount];
			double[] spectrum = new double[binCount];
			int peakCount = 0;
			for (int i = 0; i < binCount; i++)
			{
				// Works on a copy of the raw spectrum's lower half.
				spectrum[i] = doSingleData[i];
			}
			peakCount = 0;
			for (int j = 3; j < binCount - 1; j++)
			{
				if (spectrum[j] > spectrum[j - 1] && spectrum[j] > spectrum[j + 1])
				{
					peakFreqs[peakCount] = (double)j * doScale;
					peakMagnitudes[peakCount] = spectrum[j];
					peakCount++;
				}
			}
			Array.Sort<double, double>(peakMagnitudes, peakFreqs);
			bool isAccepted = true;
			int row = 5;
			int peakIndex = binCount;
			// Integer division: 5430 rpm gives 90 Hz.
			int rotationHz = this.iRpm / 60;
			// Reduces to iNumOfServoSector / iFFT_NumOfSampling, so tolerance equals
			// rotationHz·sectors/samples.
			double sectorsPerSample = (double)((long)rotationHz * (long)this.iNumOfServoSector) / (double)this.iFFT_NumOfSampling / (double)rotationHz;
			double peakFreq = 0.0;
			double peakMagnitude = 0.0;
			double tolerance = (double)rotationHz * sectorsPerSample;
			do
			{
				peakFreq = peakFreqs[peakIndex - 1];
				peakMagnitude = peakMagnitudes[peakIndex - 1];
				isAccepted = true;
				// Checks multiples 1 through iNumOfServoSector − 1; e.g. 120 Hz with 200 sectors
				// checks up to 23880 Hz.
				for (int k = 1; k < this.iNumOfServoSector; k++)
				{
					if (peakFreq >= (double)((long)rotationHz * (long)k) - tolerance && peakFreq <= (double)((long)rotationHz * (long)k) + tolerance)
					{
						isAccepted = false;
					}
				}
				if (isAccepted)
				{
					FftMagnPeek[row, 0] = peakFreq;
					FftMagnPeek[row, 1] = peakMagnitude;
					row++;
				}
				// The loop ends once row 9 is filled or every slot has been tried, including
				// zero-filled slots at frequency 0.
				peakIndex--;
			}
			while (row <= FftMagnPeek.GetUpperBound(0) && peakIndex != 0);
			Array.Clear(peakFreqs, 0, peakFreqs.Length);
			Array.Clear(peakMagnitudes, 0, peakMagnitudes.Length);
			peakFreqs = null;
			peakMagnitudes = null;
			Application.DoEvents();
			GC.Collect();
		}

		/// <summary>
		/// NRRO and stability must run before RRO, which uses them. secondsPerSector is the time of one servo sector
		/// and doScale is Hz per bin. Example: 7200 rpm, 200 sectors and 4096 samples give 5.86 Hz
		/// per bin.
		/// </summary>
		public virtual void MeasurementServo(ref double[] doPESRaw, ref double[] doSortedPES)
		{
			double[] sectorAverages = new double[this.iNumOfServoSector];
			this.AvaOfSector_Calculation(ref doSortedPES, ref sectorAverages);
			// Base NRRO reads the raw PES, which its indexing treats as revolution-major, while
			// the sector averages come from the sorted copy.
			this.NRRO_Calculatioin(ref doPESRaw);
			this.Stability_Calculatioin(ref doPESRaw);
			this.RRO_Calculatioin(ref sectorAverages);
			double secondsPerSector = 60.0 / (double)(this.iRpm * this.iNumOfServoSector);
			double doScale = 1.0 / ((double)this.iFFT_NumOfSampling * secondsPerSector) * 1.0;
			// Uses the last iFFT_NumOfSampling raw samples, so doPESRaw must hold at least that
			// many.
			int firstSample = doPESRaw.Length - this.iFFT_NumOfSampling;
			double[] rawSpectrum = new double[this.iFFT_NumOfSampling];
			for (int i = 0; i < this.iFFT_NumOfSampling; i++)
			{
				rawSpectrum[i] = doPESRaw[i + firstSample];
			}
			this.FFT_Calculatioin(0, ref rawSpectrum);
			// The FFT routines read the length from the field, so it is swapped to 2048 for the
			// repeated sector averages and restored before the raw spectrum's peak search. doScale
			// keeps the original length.
			int savedFftNumOfSampling = this.iFFT_NumOfSampling;
			this.iFFT_NumOfSampling = 2048;
			double[] averageSpectrum = new double[this.iFFT_NumOfSampling];
			for (int j = 0; j < this.iFFT_NumOfSampling; j++)
			{
				// Tiling the sector averages gives a series that repeats every iNumOfServoSector
				// samples.
				averageSpectrum[j] = sectorAverages[j % this.iNumOfServoSector];
			}
			this.FFT_Calculatioin(0, ref averageSpectrum);
			// Comes to about iFFT_NumOfSampling / iNumOfServoSector, the bin of that repetition,
			// e.g. 10 for 200 sectors. rpm/60 is integer division.
			int iIdx = (int)((double)(this.iRpm / 60) * secondsPerSector * (double)this.iFFT_NumOfSampling);
			int iRange = 1;
			this.DiskShift_Calculatioin(iIdx, iRange, ref averageSpectrum);
			this.GetFFT_AverageTop5_Values(doScale, ref averageSpectrum, ref this.FftMagnPeak);
			this.iFFT_NumOfSampling = savedFftNumOfSampling;
			// Rows 5-9 come from the raw spectrum at its original length.
			this.GetFFT_SingleTop5_Values(doScale, ref rawSpectrum, ref averageSpectrum, ref this.FftMagnPeak);
			Application.DoEvents();
			GC.Collect();
		}
	}
}
