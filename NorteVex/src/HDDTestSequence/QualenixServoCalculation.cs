/*
 * Computes servo metrics where the sorted PES holds each sector's byCycle samples back to back.
 * RRO is the peak-to-peak spread of the sector averages, and NRRO is six times the mean per-sector
 * population standard deviation. MeasurementServo runs these together with the inherited
 * stability, FFT, disk-shift and peak steps.
 */
using System;

namespace NorteVex.HDDTestSequence
{
	public sealed class QualenixServoCalculation : ServoCalculation
	{
		public QualenixServoCalculation()
		{
			this.InitMember();
		}

		public QualenixServoCalculation(int NumOfSectorCount, byte Cycle, int DriveRpm, int NumOfSampling, int FFT_NumOfSampling)
		{
			this.InitMember();
			this.iNumOfServoSector = NumOfSectorCount;
			this.byCycle = Cycle;
			this.iRpm = DriveRpm;
			this.iNumOfSampling = NumOfSampling;
			this.iFFT_NumOfSampling = FFT_NumOfSampling;
		}

		public sealed override void RRO_Calculatioin(ref double[] doWaveData)
		{
			// The ±65535 starting bounds are replaced by the first sector's value whenever it lies
			// inside that range.
			double max = -65535.0;
			double min = 65535.0;
			for (int i = 0; i < this.iNumOfServoSector; i++)
			{
				if (max < doWaveData[i])
				{
					max = doWaveData[i];
				}
				if (min > doWaveData[i])
				{
					min = doWaveData[i];
				}
			}
			this.doRro = max - min;
		}

		public sealed override void NRRO_Calculatioin(ref double[] doAverageData, ref double[] doWaveData)
		{
			double[] sectorDeviations = new double[this.iNumOfServoSector];
			double sumOfSquares = 0.0;
			for (int i = 0; i < this.iNumOfServoSector; i++)
			{
				sumOfSquares = 0.0;
				for (byte b = 0; b < this.byCycle; b = (byte)(b + 1))
				{
					// Sector i occupies indices i·byCycle through i·byCycle+byCycle-1.
					sumOfSquares += Math.Pow(doWaveData[i * (int)this.byCycle + (int)b] - doAverageData[i], 2.0);
				}
				sectorDeviations[i] = Math.Sqrt(sumOfSquares / (double)((float)this.byCycle));
			}
			double sum = 0.0;
			for (int j = 0; j < this.iNumOfServoSector; j++)
			{
				sum += sectorDeviations[j];
			}
			this.doNrro = (sum / (double)this.iNumOfServoSector) * 6.0;
		}

		public sealed override void MeasurementServo(ref double[] doPESRaw, ref double[] doSortedPES)
		{
			double[] sectorAverages = new double[this.iNumOfServoSector];
			this.AvaOfSector_Calculation(ref doSortedPES, ref sectorAverages);
			// Unlike the base, NRRO compares the sorted samples with the sector averages, and the
			// peak-to-peak RRO below does not need stability first.
			this.NRRO_Calculatioin(ref sectorAverages, ref doSortedPES);
			this.Stability_Calculatioin(ref doPESRaw);
			this.RRO_Calculatioin(ref sectorAverages);
			double secondsPerSector = 60.0 / (double)(this.iRpm * this.iNumOfServoSector);
			double doScale = 1.0 / ((double)this.iFFT_NumOfSampling * secondsPerSector) * 1.0;
			int firstSample = doPESRaw.Length - this.iFFT_NumOfSampling;
			double[] rawSpectrum = new double[this.iFFT_NumOfSampling];
			for (int i = 0; i < this.iFFT_NumOfSampling; i++)
			{
				rawSpectrum[i] = doPESRaw[i + firstSample];
			}
			this.FFT_Calculatioin(0, ref rawSpectrum);
			int savedFftNumOfSampling = this.iFFT_NumOfSampling;
			this.iFFT_NumOfSampling = 2048;
			double[] averageSpectrum = new double[this.iFFT_NumOfSampling];
			for (int j = 0; j < this.iFFT_NumOfSampling; j++)
			{
				averageSpectrum[j] = sectorAverages[j % this.iNumOfServoSector];
			}
			this.FFT_Calculatioin(0, ref averageSpectrum);
			// Divides rpm by 60.0, so iIdx works out to about 2048 / iNumOfServoSector for any
			// rpm, e.g. 10 for 200 sectors. The base truncates rpm/60 first, which can lower iIdx
			// when rpm is not a multiple of 60.
			int iIdx = (int)((double)this.iRpm / 60.0 * secondsPerSector * (double)this.iFFT_NumOfSampling);
			int iRange = 1;
			this.DiskShift_Calculatioin(iIdx, iRange, ref averageSpectrum);
			this.GetFFT_AverageTop5_Values(doScale, ref averageSpectrum, ref this.FftMagnPeak);
			this.iFFT_NumOfSampling = savedFftNumOfSampling;
			this.GetFFT_SingleTop5_Values(doScale, ref rawSpectrum, ref averageSpectrum, ref this.FftMagnPeak);
		}
	}
}
