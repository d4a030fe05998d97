using System;

namespace NorteVex.HDDTestSequence
{
	/// <summary>
	/// Variant formulas: RRO as peak-to-peak of the sector averages, and NRRO as scaled per-sector
	/// spread around those averages.
	/// </summary>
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

		/// <summary>
		/// Peak-to-peak across sector averages. Example: extremes -2 and 5 give 7. Values beyond
		/// ±65535 never replace the starting bounds.
		/// </summary>
		public sealed override void RRO_Calculatioin(ref double[] doWaveData)
		{
			double num = -65535.0;
			double num2 = 65535.0;
			for (int i = 0; i < this.iNumOfServoSector; i++)
			{
				if (num < doWaveData[i])
				{
					num = doWaveData[i];
				}
				if (num2 > doWaveData[i])
				{
					num2 = doWaveData[i];
				}
			}
			this.doRro = num - num2;
		}

		/// <summary>
		/// Expects sector-major layout (i*cycle + b), matching AvaOfSector_Calculation. Each sector
		/// gets a population deviation (divide by cycle), and the result is the mean over sectors
		/// times 6.
		/// </summary>
		public sealed override void NRRO_Calculatioin(ref double[] doAverageData, ref double[] doWaveData)
		{
			double[] array = new double[this.iNumOfServoSector];
			double num = 0.0;
			for (int i = 0; i < this.iNumOfServoSector; i++)
			{
				num = 0.0;
				for (byte b = 0; b < this.byCycle; b = (byte)(b + 1))
				{
					num += Math.Pow(doWaveData[i * (int)this.byCycle + (int)b] - doAverageData[i], 2.0);
				}
				array[i] = Math.Sqrt(num / (double)((float)this.byCycle));
			}
			double num2 = 0.0;
			for (int j = 0; j < this.iNumOfServoSector; j++)
			{
				num2 += array[j];
			}
			this.doNrro = (num2 / (double)this.iNumOfServoSector) * 6.0;
		}

		/// <summary>
		/// Unlike the base class, NRRO uses the sorted data and the sector averages. Here rpm/60.0
		/// is not truncated.
		/// </summary>
		public sealed override void MeasurementServo(ref double[] doPESRaw, ref double[] doSortedPES)
		{
			double[] array = new double[this.iNumOfServoSector];
			this.AvaOfSector_Calculation(ref doSortedPES, ref array);
			this.NRRO_Calculatioin(ref array, ref doSortedPES);
			this.Stability_Calculatioin(ref doPESRaw);
			this.RRO_Calculatioin(ref array);
			double num = 60.0 / (double)(this.iRpm * this.iNumOfServoSector);
			double doScale = 1.0 / ((double)this.iFFT_NumOfSampling * num) * 1.0;
			int num4 = doPESRaw.Length - this.iFFT_NumOfSampling;
			double[] array2 = new double[this.iFFT_NumOfSampling];
			for (int i = 0; i < this.iFFT_NumOfSampling; i++)
			{
				array2[i] = doPESRaw[i + num4];
			}
			this.FFT_Calculatioin(0, ref array2);
			int num5 = this.iFFT_NumOfSampling;
			this.iFFT_NumOfSampling = 2048;
			double[] array3 = new double[this.iFFT_NumOfSampling];
			for (int j = 0; j < this.iFFT_NumOfSampling; j++)
			{
				array3[j] = array[j % this.iNumOfServoSector];
			}
			this.FFT_Calculatioin(0, ref array3);
			int iIdx = (int)((double)this.iRpm / 60.0 * num * (double)this.iFFT_NumOfSampling);
			int iRange = 1;
			this.DiskShift_Calculatioin(iIdx, iRange, ref array3);
			this.GetFFT_AverageTop5_Values(doScale, ref array3, ref this.FftMagnPeak);
			this.GetFFT_SingleTop5_Values(doScale, ref array2, ref array3, ref this.FftMagnPeak);
			this.iFFT_NumOfSampling = num5;
		}
	}
}
