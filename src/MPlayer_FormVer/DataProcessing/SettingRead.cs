/*
 * Reads a binary settings file from a fixed subfolder under a given base directory and exposes its
 * time zone and DST flag. Read builds the file paths and creates a new parser. It tries the
 * old-named file first and falls back to the current-named file when that attempt does not return
 * READ_OK. The parser loads the whole file into memory, slices fields at fixed byte offsets,
 * checks a four-character ASCII header and, unless a flag byte is 0xFF, an XOR checksum, and then
 * decodes the fields. TimeZone and Dst throw a NullReferenceException if read before Read, because
 * the parser is null until then.
 */
using System;
using System.IO;
using System.Text;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Ionic.Zip;

namespace MPlayer_FormVer.DataProcessing {

	public class SettingRead {	
		private SettingParam settingParam = null;
		private string fileLocation;
		private string filePath;
		private string filePath_old;

		public enum ReadResult {
			ERROR_OPEN_FILE = -2,
			NO_FILE = -1,
			READ_OK = 0,
			FILE_UNMATCH = 1,
		};

		public short TimeZone { get { return settingParam.TimeZone; } }
		public bool Dst { get { return settingParam.Dst; } }

		public ReadResult Read( String baseDirectory_ ) {

			fileLocation = Path.Combine(baseDirectory_, ConstC.SETTING_LOCATION) ;
			filePath = Path.Combine(fileLocation, ConstC.SETTING_FILE);
			filePath_old = Path.Combine(fileLocation, ConstC.SETTING_FILE_OLD);
			settingParam = new SettingParam();

			ReadResult result;
			// Any non-OK result from the old file, including ERROR_OPEN_FILE, falls through, so
			// the caller only ever sees the second attempt's result.
			result = settingParam.LoadSetting( filePath_old );
			if( result == ReadResult.READ_OK ) return result;

			result = settingParam.LoadSetting( filePath );
			return result;
		}


		[DataContract]
		private class SettingParam {		
			[DataMember]
			public Int16 TimeZone { get; set; }

			[DataMember]
			public bool Dst { get; set; }

			[DataMember]
			public String DrvVersion { get; set; }
			
			[DataMember]
			public byte[] Diagnoctic { get; set; }

			private readonly String headerID = "SETD";
			
			/// <summary>
			/// Offsets and lengths are in bytes. HEADER_RESERVE and PARAMEND have no entry and are
			/// never read. A file shorter than 192 bytes that passes the header and checksum checks
			/// makes Array.Copy throw, which ends in ERROR_OPEN_FILE.
			/// </summary>
			private readonly Dictionary<PARAM_ID, PARAM> paramDatas = new Dictionary<PARAM_ID, PARAM>() {
				{ PARAM_ID.HEADER,              	new PARAM(   0,  4) },
				{ PARAM_ID.MODEL,              		new PARAM(   4,  2) },
				{ PARAM_ID.VERSION,             	new PARAM(   6,  1) },
				{ PARAM_ID.CREATION_DATE,       	new PARAM(   7,  6) },
				{ PARAM_ID.NO_VERIFY_CHECKSUM,  	new PARAM(  14,  1) },
				{ PARAM_ID.CHECKSUM,            	new PARAM(  15,  1) },
				{ PARAM_ID.TIMEZONE,            	new PARAM(  37,  2) },
				{ PARAM_ID.DST,                 	new PARAM(  39,  1) },
				{ PARAM_ID.RECORDER_VERSION,    	new PARAM( 128,  4) },
				{ PARAM_ID.RECORDER_DIAGNOSTIC,    	new PARAM( 160, 32) },
			};
			
			private class PARAM {
				public PARAM( int addr_, int length_ ) {
					Addr   = addr_;
					Length = length_;
				}
				public int Addr   { get; set; }
				public int Length { get; set; }
			}

			private enum PARAM_ID {
				HEADER,
				MODEL,
				VERSION,
				CREATION_DATE,
				HEADER_RESERVE,
				NO_VERIFY_CHECKSUM,
				CHECKSUM,
				TIMEZONE,
				DST,
				RECORDER_VERSION,
				RECORDER_DIAGNOSTIC,
				PARAMEND,
			};

			public ReadResult LoadSetting( String filePath_ ) {
				if( !File.Exists( filePath_ ) ) {
					return ReadResult.NO_FILE;
				}
				byte[] dataBytes;
				// Reset here because the same instance is reused for the second file, so a
				// rejected file leaves 0 and false rather than values from the earlier attempt.
				TimeZone = 0;
				Dst      = false;
				try {

				using( FileStream fs = File.OpenRead( filePath_ ) ) {
					using( MemoryStream ms = new MemoryStream() ) {
						dataBytes = new byte[fs.Length];
						fs.Read( dataBytes, 0, dataBytes.Length );

						// Copies one field's bytes out of the loaded buffer using its offset and
						// length from paramDatas.
						Func<PARAM_ID,byte[]> trimParam = id => {
							int addr   = paramDatas[id].Addr;
							int length = paramDatas[id].Length;
							byte[] param = new byte[length];
							Array.Copy( dataBytes, addr, param, 0, length );                            
							return param;
						};

						//--------------------------
						// header check
						//--------------------------                        
						if( Encoding.ASCII.GetString(trimParam(PARAM_ID.HEADER)) != headerID ) {
							return ReadResult.FILE_UNMATCH;
						}

						//--------------------------
						// checksum check
						//--------------------------                        
						byte[] noVerifyChecksumParam = trimParam(PARAM_ID.NO_VERIFY_CHECKSUM);
						if (noVerifyChecksumParam[0] != 0xFF)
						{
							byte checkSum = trimParam(PARAM_ID.CHECKSUM)[0];
							byte comSum = 0x00;
							// XORs every byte after the checksum byte, from offset 16 to the end.
							// For trailing bytes 0x12 and 0x34 the result is 0x26, and it must
							// equal the stored byte.
							for (int i = (paramDatas[PARAM_ID.CHECKSUM].Addr + 1); i < dataBytes.Length; ++i)
							{
								comSum ^= dataBytes[i];
							}
							if (comSum != checkSum)
							{
								return ReadResult.FILE_UNMATCH;
							}
						}

						//--------------------------
						// time set
						//--------------------------
						byte[] param = trimParam(PARAM_ID.TIMEZONE);
						// The field is stored high byte first, so bytes 0x01 0xE0 become E0 01 and
						// decode to 480 on a little-endian host.
						Array.Reverse( param );
						TimeZone = BitConverter.ToInt16( param, 0 );
						
						param = trimParam(PARAM_ID.DST);
						// Any nonzero byte yields true.
						Dst = BitConverter.ToBoolean( param, 0 );

						Diagnoctic = trimParam(PARAM_ID.RECORDER_DIAGNOSTIC);

						//--------------------------
						// Drv version
						//--------------------------
						DrvVersion = Encoding.ASCII.GetString(trimParam(PARAM_ID.RECORDER_VERSION)).Replace("\0", string.Empty);

					}
				}

				} catch {
					// Every exception, including out-of-range copies on short files, is reported
					// as ERROR_OPEN_FILE.
					return ReadResult.ERROR_OPEN_FILE;
				}

				return ReadResult.READ_OK;
			}

		}
		
	}
}
