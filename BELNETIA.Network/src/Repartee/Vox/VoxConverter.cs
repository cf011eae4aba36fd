// The 001 copy of 024's ReparteeVoxConverter (the same decoder), for BELNETIA.Network callers.
using System;
using System.Reflection;
using BELNETIA.Network.Common;
using NLog;

namespace BELNETIA.Network.Repartee.Vox
{
    /// <summary>
    /// Translate VOX voice data into WAV voice data
    /// </summary>
    public class VoxConverter
    {
        #region Fields
        // Decoder constants (the same values as 024's ReparteeConstants).
        private const int NumBitsMaskTwoChannels = 4;
        private const byte LowNybbleMask = 0x0F;
        private const byte SampleMask = 0x07;
        private const byte PolarityMask = 0x08;
        private const int SampleSsShiftRight = 3;
        private const int SsShiftLeft = 4;
        private const short MaxResolvedSampleValue = 2047;
        private const short MinResolvedSampleValue = -2048;
        private const short IndexNoMaxValue = 48;
        private const int LastIndexIntoReverseIndexTable = 1552;

        /// <summary>
        /// Set in the static constructor, before ReverseIndexTableInit runs.
        /// </summary>
        private static Logger _log;

        //  D/A converter table translates 6-bit encoded Step Sizes into actual voltage levels
        //  Data is only computed for positive Step Size, TRUE level of sample will reflect polarity
        //
        //  Converts linear PCM 12-bit to 11-bit representing actual voltage of input to D/A converter
        //  (see table 1. ADPCM Step Size Look-up Table, AB-423 for more information)
        //
        //  Conversion is accomplished at the Decompressing stage of Compression/Decompression algorithm:
        //      sample = (2 * abs_data + 1) * ss_value;
        //
        //  If the sign bit of the encoded data is not set, the sample is just added to the previous:
        //      sum = prev_sum + sample
        //
        //  Otherwise the sample is negated before it is added to the prev_sum
        //  to produce the resultant sum
        //      sum = prev_sum + ( ~sample + 1);

        private static short[] ss_table = { 16, 17, 19, 21, 23, 25, 28, 31, 34, 37, 41, 45,
                            50, 55, 60, 66, 73, 80, 88, 97, 107, 118,
                            130, 143, 157, 173, 190, 209, 230, 253, 279, 307, 337, 371,
                            408, 449, 494, 544, 598, 658, 724, 796, 876, 963, 1060, 1166,
                            1282, 1411, 1552 };

        //  Index table is used to retrieve the index value of the next Step Size in the list of Step Sizes
        //  Note that the index is based on encoded data; only the four, lower order bits are used (0000-1111)
        //  (see table 2 Step Size indec Adjustment Table, AB-423 fr more information)
        private static short[] delta_index_table = {
                        -1, -1, -1, -1, 2, 4, 6, 8,
                        -1, -1, -1, -1, 2, 4, 6, 8 };

        //  Reverse ss_index_table to find the current index into ss_table for compressing/decompressing algorithms
        private static byte[] reverse_index_table = 
                        new byte[LastIndexIntoReverseIndexTable + 1];
        

        /// <summary>
        /// Decoder state carries over from one Convert call to the next, so use one converter per
        /// continuous audio stream.
        /// </summary>
        private short _previousSample;
        private short _ssValue;

        #endregion

        #region Constructor
        /// <summary>
        /// ssValue must be an ss_table entry. Any other value in range maps to index 0, because
        /// unused reverse_index_table entries stay zero.
        /// </summary>
        public VoxConverter(short ssValue, short previousSample)
        {
            if (_log.IsDebugEnabled)
            {
                _log.Debug("Entry method : " + MethodBase.GetCurrentMethod().Name);
            }
            _previousSample = previousSample;
            _ssValue = ssValue;
            if (_log.IsDebugEnabled)
            {
                _log.Debug("Exit method : " + MethodBase.GetCurrentMethod().Name);
            }
        }
        #endregion

        #region Static Constructor
        //use the static constructor to mimic the C programming language style of initializing a global structures at run time
        static VoxConverter()
        {
            _log = LogManager.GetCurrentClassLogger();

            // Field initializers have already filled ss_table by now, which is what the reverse
            // lookup needs.
            ReverseIndexTableInit();
        }
        #endregion

        #region Public

        /// <summary>
        /// Converts the12 bit VOX voice data to16 bit WAV voice data.
        /// </summary>
        /// <param name="voxStream">The vox stream.</param>
        /// <returns></returns>
        public Bytestream Convert12BitVoxTo16BitWave(Bytestream voxStream)
        {
            Bytestream wavStream = new Bytestream();
            foreach (byte oneByte in voxStream.Bytes)
            {
                // Each input byte yields two samples, high nybble first. Each sample is decoded
                // from the one before it, so this order must not change.
                byte highSample = (byte)(255 & ((byte)(oneByte >> NumBitsMaskTwoChannels)));//mask out the high nybble
                byte lowSample = (byte)(255 & (oneByte & LowNybbleMask));//mask out the low nybble

                short highResolvedSample = DecodeSample(highSample, _previousSample);//highSample will be the previousSample next time around
                _previousSample = highResolvedSample;
                short lowResolvedSample = DecodeSample(lowSample, _previousSample);//lowSample will be the previousSample next time around
                _previousSample = lowResolvedSample;

                //write the 12 bit resolved samples out as sample*16 (16 bits)
                wavStream.Write((short)(highResolvedSample << SsShiftLeft));
                wavStream.Write((short)(lowResolvedSample << SsShiftLeft));
            }
            return wavStream;
        }

        #endregion

        #region Private

        /// <summary>
        /// Decodes an encoded low-nybble or high-nybble single encoded sample
        /// This method "decompresses" the compression
        /// </summary>
        /// <param name="encodedSample">The encoded sounds.</param>
        /// <param name="previousSample">The previous sample.</param>
        /// <returns></returns>
        private short DecodeSample(byte encodedSample, short previousSample)
        {
            //(2*4(0/1)+1)*previousSsValue/8
            short voltageSampleValue = (short)((((encodedSample & SampleMask) << 1) + 1) * _ssValue >> SampleSsShiftRight);
            //account for the polarity bit
            if ((encodedSample & PolarityMask) == PolarityMask)
            {
                voltageSampleValue = (short)(-voltageSampleValue);//sample is negative
            }
            // The step size is updated after the magnitude has been computed with the old step.
            // Swapping these lines would change every sample that follows.
            _ssValue = newSs(_ssValue, encodedSample);

            short resolvedSampleValue = (short)(previousSample + voltageSampleValue);

            //asure the resolved sample value is within bounds
            if (resolvedSampleValue > MaxResolvedSampleValue)
            {
                resolvedSampleValue = MaxResolvedSampleValue;
            }
            else if (resolvedSampleValue < MinResolvedSampleValue)
            {
                resolvedSampleValue = MinResolvedSampleValue;
            }
            return resolvedSampleValue;
        }

        /// <summary>
        /// Reverses the index table init.
        /// </summary>
        private static void ReverseIndexTableInit()
        {
            // Maps each step size back to its position in ss_table. IndexNoMaxValue must be a
            // valid ss_table index, and every ss_table value must fit in reverse_index_table.
            for (short index = 0; index <= IndexNoMaxValue; index++)
            {
                reverse_index_table[ss_table[index]] = (byte)index;
            }
        }

        /// <summary>
        /// Find the new Ss value based on the current index value and the low-nybble or high-nybble 4-bit encoded value
        /// </summary>
        /// <param name="curSs">The cur ss.</param>
        /// <param name="voxEncodeValue">The vox encode value.</param>
        /// <returns></returns>
        private static short newSs(short curSs, byte voxEncodeValue)
        {
            // voxEncodeValue must be a nybble from 0 to 15, because delta_index_table has 16
            // entries. For example, step 16 (index 0) with code 7 gives index 8, which is step 34.
            // Code 3 gives -1, which is clamped to 0, so the step stays 16.
            short index = (short)(reverse_index_table[curSs] + delta_index_table[voxEncodeValue]);
            if (index > IndexNoMaxValue)
            {
                index = IndexNoMaxValue;
            }
            if (index < 0)
            {
                index = 0;
            }
            return ss_table[index];
        }
        #endregion
    }
}
