using NorteVex.Common;
using System;
using System.Text;
using System.Windows.Forms;

namespace NorteVex.HDDTestSequence
{
	/// <summary>
	/// Holds one servo measurement. Build it with sector count, cycle count, rpm and sample counts,
	/// call MeasurementServo, then read the results through the p-properties.
	/// </summary>
	public class ServoCalculation
	{
		protected double doRro;

		protected double doNrro;

		protected double doStability;

		protected double doDiskshift;

		protected double[,] FftMagnPeak;

		protected int iNumOfServoSector;

		protected int iRpm;

		protected int iNumOfSampling;

		protected int iFFT_NumOfSampling;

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

		protected StringBuilder DebugLog = new StringBuilder();

		protected byte byCycle;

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
		/// FftMagnPeak holds 10 rows of (frequency, magnitude). MeasurementServo fills rows 0-4
		/// from the sector-average spectrum and rows 5-9 from the raw spectrum.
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
		/// The argument is ignored. RRO comes from stability and NRRO, so both must run first.
		/// Example: stability 5 and NRRO 3 give 4. If NRRO exceeds stability, Math.Sqrt returns
		/// NaN.
		/// </summary>
		public virtual void RRO_Calculatioin(ref double[] doWaveData)
		{
			this.doRro = Math.Sqrt(Math.Pow(this.doStability, 2.0) - Math.Pow(this.doNrro, 2.0));
		}

		public virtual void RRO_Calculatioin(ref double[] doSumOfPES, ref double[] doGapOfTrk)
		{
			this.RRO_Calculatioin(ref doSumOfPES);
		}

		/// <summary>
		/// Expects cycle-major layout: sample of sector i in cycle b sits at i + b*sectors. Each
		/// sector gets the sample standard deviation across cycles, and the result is the mean over
		/// sectors. byCycle must be at least 2, otherwise the divisor is zero. Example: values 1
		/// and 3 give (10 - 16/2)/1 = 2, so about 1.414.
		/// </summary>
		public virtual void NRRO_Calculatioin(ref double[] doWaveData)
		{
			double num = 0.0;
			double value = 0.0;
			double num2 = 0.0;
			double num3 = 0.0;
			for (int i = 0; i < this.iNumOfServoSector; i++)
			{
				num = 0.0;
				value = 0.0;
				for (byte b = 0; b < this.byCycle; b = (byte)(b + 1))
				{
					num += doWaveData[i + (int)b * this.iNumOfServoSector];
				}
				for (byte b2 = 0; b2 < this.byCycle; b2 = (byte)(b2 + 1))
				{
					value += Math.Pow(doWaveData[i + (int)b2 * this.iNumOfServoSector], 2.0);
				}
				num3 = Math.Pow(num, 2.0) / (double)((float)this.byCycle);
				num3 = value - num3;
				num3 /= (double)(this.byCycle - 1);
				num2 += Math.Sqrt(num3);
			}
			this.doNrro = num2 / (double)this.iNumOfServoSector;
		}

		public virtual void NRRO_Calculatioin(ref double[] doAverageData, ref double[] doWaveData)
		{
			this.NRRO_Calculatioin(ref doWaveData);
		}

		public virtual void NRRO_Calculatioin(ushort usStartSector, ref double[] do_rro_GapOfTrack, ref int[] doPESVal)
		{
		}

		/// <summary>
		/// Sample standard deviation (n-1 divisor) over the first iNumOfSampling values.
		/// </summary>
		public virtual void Stability_Calculatioin(ref double[] doWaveData)
		{
			double[] array = doWaveData;
			double num = 0.0;
			double value = 0.0;
			double num2 = 0.0;
			for (int i = 0; i < this.iNumOfSampling; i++)
			{
				num += (double)array[i];
			}
			num2 = num / (double)this.iNumOfSampling;
			for (int j = 0; j < this.iNumOfSampling; j++)
			{
				value += Math.Pow(array[j] - num2, 2.0);
			}
			this.doStability = Math.Sqrt(value / ((double)this.iNumOfSampling - 1.0));
		}

		public virtual void Stability_Calculatioin(ref int[] iWaveData)
		{
		}

		/// <summary>
		/// Largest value in bins iIdx-iRange to iIdx+iRange. The maximum starts at 0, so a window
		/// of negatives yields 0.
		/// </summary>
		public virtual void DiskShift_Calculatioin(int iIdx, int iRange, ref double[] doWaveData)
		{
			double num = 0.0;
			for (byte b = 0; b < iRange * 2 + 1; b = (byte)(b + 1))
			{
				num = ((doWaveData[iIdx - iRange + (int)b] > num) ? doWaveData[iIdx - iRange + (int)b] : num);
			}
			this.doDiskshift = num;
		}

		/// <summary>
		/// Only mode 0 rescales, by its fixed gain and by pUnit. Modes 1-3 return unscaled
		/// magnitudes, and any other value applies no window. The length must be a power of two
		/// because the transform halves it repeatedly.
		/// </summary>
		public virtual void FFT_Calculatioin(byte bWindowMode, ref double[] doWaveData)
		{
			double num = 1.0;
			switch (bWindowMode)
			{
			case 0:
				Fft.blkHarrisWin(ref doWaveData, this.iFFT_NumOfSampling);
				num = 2.362781463903421;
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
			if (num != 1.0)
			{
				for (int i = 0; i < this.iFFT_NumOfSampling; i++)
				{
					doWaveData[i] *= num * this.doUnit;
				}
			}
		}

		public virtual void FFT_Calculatioin(byte bWindowMode, ref int[] iWaveData, ref double[] doWaveData)
		{
			doWaveData = new double[this.iFFT_NumOfSampling];
			for (int i = 0; i < this.iFFT_NumOfSampling; i++)
			{
				doWaveData[i] = (double)iWaveData[i];
			}
			this.FFT_Calculatioin(bWindowMode, ref doWaveData);
		}

		/// <summary>
		/// Averages every byCycle consecutive samples, so the input is grouped sector by sector.
		/// The loop runs to iNumOfSampling inclusive so the last group is stored at that index and
		/// breaks before reading past the end. Max and min start from InitMember's 0 and are not
		/// reset here. Example: cycle 2 with 1,3,5,7 gives averages 2 and 6, and an overall average
		/// of 4.
		/// </summary>
		public virtual void AvaOfSector_Calculation(ref double[] doWaveData, ref double[] doAverageData)
		{
			double num = 0.0;
			double num2 = (double)((float)this.byCycle);
			double num3 = doWaveData[0];
			double num4 = doWaveData[0];
			double num5 = 0.0;
			for (int i = 0; i < this.iNumOfSampling + 1; i++)
			{
				if (i % (int)this.byCycle == 0 && i > 0)
				{
					doAverageData[i / (int)this.byCycle - 1] = num / num2;
					num5 += num;
					if (i == this.iNumOfSampling)
					{
						break;
					}
					num = 0.0;
				}
				num += doWaveData[i];
				if (this.sMaxPES < doWaveData[i])
				{
					this.sMaxPES = (short)doWaveData[i];
				}
				if (this.sMinPES > doWaveData[i])
				{
					this.sMinPES = (short)doWaveData[i];
				}
			}
			this.doAvgPES = num5 / (double)this.iNumOfSampling;
		}

		/// <summary>
		/// Same grouping as AvaOfSector_Calculation. Max and min restart at each group, so they are
		/// per sector. stSecInf needs iNumOfSampling/byCycle entries.
		/// </summary>
		public virtual void CalcPesWinData(ref double[] doSortedPES, ref double[] doAverageData, ref SecInfDat[] stSecInf)
		{
			int num = 0;
			double num2 = 0.0;
			double num3 = (double)((float)this.byCycle);
			double num4 = doSortedPES[0];
			double num5 = doSortedPES[0];
			for (int i = 0; i < this.iNumOfSampling + 1; i++)
			{
				if (i % (int)this.byCycle == 0 && i > 0)
				{
					num = i / (int)this.byCycle - 1;
					doAverageData[num] = num2 / num3;
					stSecInf[num].m_doAvgPosDat = doAverageData[num];
					stSecInf[num].m_doMaxPosDat = num4;
					stSecInf[num].m_doMinPosDat = num5;
					if (i == this.iNumOfSampling)
					{
						break;
					}
					num2 = 0.0;
					num4 = doSortedPES[i];
					num5 = doSortedPES[i];
				}
				num2 += doSortedPES[i];
				if (num4 < doSortedPES[i])
				{
					num4 = doSortedPES[i];
				}
				if (num5 > doSortedPES[i])
				{
					num5 = doSortedPES[i];
				}
			}
		}

		/// <summary>
		/// Takes local maxima from bin 3 up to half length minus 2. Unfilled slots stay 0 and sort
		/// to the front, so the top five are the last five after the ascending sort. With fewer
		/// than five peaks, zero rows fill the rest.
		/// </summary>
		public virtual void GetFFT_AverageTop5_Values(double doScale, ref double[] doWaveData, ref double[,] FftMagnPeek)
		{
			int num = this.iFFT_NumOfSampling / 2;
			double[] array = new double[num];
			double[] array2 = new double[num];
			int num2 = 0;
			for (int i = 3; i < num - 1; i++)
			{
				if (doWaveData[i] > doWaveData[i - 1] && doWaveData[i] > doWaveData[i + 1])
				{
					array2[num2] = doWaveData[i];
					array[num2] = (double)i * doScale;
					num2++;
				}
			}
			Array.Sort<double, double>(array2, array);
			int num3 = 0;
			for (int j = num; j > num - 5; j--)
			{
				FftMagnPeek[num3, 0] = array[j - 1];
				FftMagnPeek[num3, 1] = array2[j - 1];
				num3++;
			}
			Array.Clear(array, 0, array.Length);
			Array.Clear(array2, 0, array2.Length);
			array = null;
			array2 = null;
			Application.DoEvents();
			GC.Collect();
		}

		/// <summary>
		/// Walks peaks from the largest down and rejects any peak within ±num10 of a multiple of
		/// the rotation frequency. Accepted peaks go into rows 5-9. Example: 7200 rpm, 200 sectors
		/// and 4096 samples give 120 Hz and ±5.86 Hz, which is one bin width.
		/// </summary>
		public virtual void GetFFT_SingleTop5_Values(double doScale, ref double[] doSingleData, ref double[] doAvgData, ref double[,] FftMagnPeek)
		{
			int num = this.iFFT_NumOfSampling / 2;
			double[] array = new double[num];
			double[] array2 = new double[num];
			double[] array3 = new double[num];
			int num2 = 0;
			for (int i = 0; i < num; i++)
			{
				array3[i] = doSingleData[i];
			}
			num2 = 0;
			for (int j = 3; j < num - 1; j++)
			{
				if (array3[j] > array3[j - 1] && array3[j] > array3[j + 1])
				{
					array[num2] = (double)j * doScale;
					array2[num2] = array3[j];
					num2++;
				}
			}
			Array.Sort<double, double>(array2, array);
			bool flag = true;
			int num4 = 5;
			int num5 = num;
			int num6 = this.iRpm / 60;
			double num7 = (double)((long)num6 * (long)this.iNumOfServoSector) / (double)this.iFFT_NumOfSampling / (double)num6;
			double num8 = 0.0;
			double num9 = 0.0;
			double num10 = (double)num6 * num7;
			do
			{
				num8 = array[num5 - 1];
				num9 = array2[num5 - 1];
				flag = true;
				for (int k = 1; k < this.iNumOfServoSector; k++)
				{
					if (num8 >= (double)((long)num6 * (long)k) - num10 && num8 <= (double)((long)num6 * (long)k) + num10)
					{
						flag = false;
					}
				}
				if (flag)
				{
					FftMagnPeek[num4, 0] = num8;
					FftMagnPeek[num4, 1] = num9;
					num4++;
				}
				num5--;
			}
			while (num4 <= FftMagnPeek.GetUpperBound(0) && num5 != 0);
			Array.Clear(array, 0, array.Length);
			Array.Clear(array2, 0, array2.Length);
			array = null;
			array2 = null;
			Application.DoEvents();
			GC.Collect();
		}

		/// <summary>
		/// NRRO and stability must run before RRO, which uses them. num is seconds per servo sector
		/// and doScale is Hz per bin. Example: 7200 rpm, 200 sectors and 4096 samples give 5.86 Hz
		/// per bin.
		/// </summary>
		public virtual void MeasurementServo(ref double[] doPESRaw, ref double[] doSortedPES)
		{
			double[] array = new double[this.iNumOfServoSector];
			this.AvaOfSector_Calculation(ref doSortedPES, ref array);
			this.NRRO_Calculatioin(ref doPESRaw);
			this.Stability_Calculatioin(ref doPESRaw);
			this.RRO_Calculatioin(ref array);
			double num = 60.0 / (double)(this.iRpm * this.iNumOfServoSector);
			double doScale = 1.0 / ((double)this.iFFT_NumOfSampling * num) * 1.0;
			// Uses the last iFFT_NumOfSampling raw samples, so doPESRaw must hold at least that
			// many.
			int num3 = doPESRaw.Length - this.iFFT_NumOfSampling;
			double[] array2 = new double[this.iFFT_NumOfSampling];
			for (int i = 0; i < this.iFFT_NumOfSampling; i++)
			{
				array2[i] = doPESRaw[i + num3];
			}
			this.FFT_Calculatioin(0, ref array2);
			// The FFT routines read the length from the field, so it is swapped to 2048 for the
			// repeated sector averages and restored at the end. doScale keeps the original length.
			int num4 = this.iFFT_NumOfSampling;
			this.iFFT_NumOfSampling = 2048;
			double[] array3 = new double[this.iFFT_NumOfSampling];
			for (int j = 0; j < this.iFFT_NumOfSampling; j++)
			{
				array3[j] = array[j % this.iNumOfServoSector];
			}
			this.FFT_Calculatioin(0, ref array3);
			// Bin of one rotation, 2048/sectors. Example: 200 sectors gives 10.24, truncated to
			// 10, so the window covers bins 9-11.
			int iIdx = (int)((double)(this.iRpm / 60) * num * (double)this.iFFT_NumOfSampling);
			int iRange = 1;
			this.DiskShift_Calculatioin(iIdx, iRange, ref array3);
			// Must run before GetFFT_SingleTop5_Values, which fills the rows after these.
			this.GetFFT_AverageTop5_Values(doScale, ref array3, ref this.FftMagnPeak);
			this.GetFFT_SingleTop5_Values(doScale, ref array2, ref array3, ref this.FftMagnPeak);
			this.iFFT_NumOfSampling = num4;
			Application.DoEvents();
			GC.Collect();
		}
	}
}
