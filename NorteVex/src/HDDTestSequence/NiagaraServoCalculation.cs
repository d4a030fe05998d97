/*
 * Computes servo metrics from PES sums and samples: values are divided by 4096, and every metric
 * is scaled by 100. RRO_Calculatioin must run before NRRO_Calculatioin, because it fills
 * doGapOfTrk with the per-sector means that NRRO subtracts from each sample. Stability and disk
 * shift stand alone.
 */
using System;

namespace NorteVex.HDDTestSequence
{
	public sealed class NiagaraServoCalculation : ServoCalculation
	{
		public NiagaraServoCalculation()
		{
			this.InitMember();
		}

		public NiagaraServoCalculation(int NumOfSectorCount, byte Cycle, int DriveRpm, int NumOfSampling, int FFT_NumOfSampling)
		{
			this.InitMember();
			this.iNumOfServoSector = NumOfSectorCount;
			this.byCycle = Cycle;
			this.iRpm = DriveRpm;
			this.iNumOfSampling = NumOfSampling;
			this.iFFT_NumOfSampling = FFT_NumOfSampling;
		}

		/// <summary>
		/// doSumOfPES holds each sector's PES summed over byCycle passes. RRO is 100 times the
		/// population standard deviation of the per-sector means.
		/// </summary>
		public sealed override void RRO_Calculatioin(ref double[] doSumOfPES, ref double[] doGapOfTrk)
		{
			double sectorMean = 0.0;
			double sum = 0.0;
			double mean = 0.0;
			for (int i = 0; i < this.iNumOfServoSector; i++)
			{
				sectorMean = doSumOfPES[i] / (uint)this.byCycle;
				doGapOfTrk[i] = sectorMean / 4096.0;
				sum += doGapOfTrk[i];
			}
			mean = sum / (double)this.iNumOfServoSector;
			double sumOfSquares = 0.0;
			for (int j = 0; j < this.iNumOfServoSector; j++)
			{
				sumOfSquares += Math.Pow(doGapOfTrk[j] - mean, 2.0);
			}
			this.doRro = 100.0 * Math.Sqrt(sumOfSquares / (double)this.iNumOfServoSector);
		}

		public sealed override void NRRO_Calculatioin(ushort usStartSector, ref double[] do_rro_GapOfTrack, ref int[] doPESVal)
		{
			double sumOfSquares = 0.0;
			double residual = 0.0;
			for (int i = 0; i < this.iNumOfSampling; i++)
			{
				// The start sector offsets the sample index; e.g. start 190 with 200 sectors puts
				// sample 15 on sector 5.
				residual = Convert.ToDouble(doPESVal[i]) / 4096.0 - do_rro_GapOfTrack[(i + (int)usStartSector) % this.iNumOfServoSector];
				sumOfSquares += residual * residual;
			}
			this.doNrro = Math.Sqrt(sumOfSquares / (double)this.iNumOfSampling) * 100.0;
		}

		public sealed override void Stability_Calculatioin(ref int[] doPESVal)
		{
			double sum = 0.0;
			double sumOfSquares = 0.0;
			double mean = 0.0;
			for (int i = 0; i < this.iNumOfSampling; i++)
			{
				sum += Convert.ToDouble(doPESVal[i]) / 4096.0;
			}
			mean = sum / (double)this.iNumOfSampling;
			for (int j = 0; j < this.iNumOfSampling; j++)
			{
				sumOfSquares += Math.Pow(Convert.ToDouble(doPESVal[j]) / 4096.0 - mean, 2.0);
			}
			// Divides by n-1, giving a sample standard deviation.
			this.doStability = Math.Sqrt(sumOfSquares / ((double)this.iNumOfSampling - 1.0)) * 100.0;
		}

		public sealed override void DiskShift_Calculatioin(int iIdx, int iRange, ref double[] doWaveData)
		{
			double max = 0.0;
			// Takes the largest of the 2·iRange+1 values centred on iIdx; it starts from 0, so the
			// result is never negative.
			for (byte b = 0; b < iRange * 2 + 1; b = (byte)(b + 1))
			{
				max = ((doWaveData[iIdx - iRange + (int)b] > max) ? doWaveData[iIdx - iRange + (int)b] : max);
			}
			this.doDiskshift = max / 4096.0 * 100.0;
		}
	}
}
