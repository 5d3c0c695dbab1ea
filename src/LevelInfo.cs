/*
 * Holds one level: an 8x8 grid of int codes plus a name, a checksum and string metadata. It
 * converts the grid to and from bracketed text, and it serializes only the name and the grid. The
 * public constructors end by building message, which reports whether the checksum matches the MD5
 * of the grid text.
 */
using System;
using UnityEngine;
using System.Runtime.Serialization;

[Serializable()]
public class LevelInfo : ISerializable {

	public string name;
	public int[,] data;
	
	public string checksum;
	public string owner;
	public string type;
	public string moves;
	public string time;
	
	public string table;
	public string levelPosition;
	
	public string message;
	
	/// <summary>
	/// Default level with every cell 110; the checksum is computed from this grid, so message
	/// always reads "Temp Self OK Nay-Nay".
	/// </summary>
	public LevelInfo () {
		name = "Temp";
		data = new int[,]{												
				{110, 110, 110, 110, 110, 110, 110, 110},
				{110, 110, 110, 110, 110, 110, 110, 110},
				{110, 110, 110, 110, 110, 110, 110, 110},
				{110, 110, 110, 110, 110, 110, 110, 110},
				{110, 110, 110, 110, 110, 110, 110, 110},
				{110, 110, 110, 110, 110, 110, 110, 110},
				{110, 110, 110, 110, 110, 110, 110, 110},
				{110, 110, 110, 110, 110, 110, 110, 110}
		};
		checksum = Md5.Md5Sum(LevelToString(data));
		owner = "Self";
		type = "Normal";
		moves = "0";
		time = "0";
		
		table = "Nay";
		levelPosition = "Nay";
		
		message = name + " " + owner + " " + (checksum == Md5.Md5Sum(LevelToString(data)) ? "OK" : "Error") + " " + table + "-" + levelPosition;
	}
	
	/// <summary>
	/// The checksum is derived from data and table and position are empty, so message is always the
	/// name followed by "Self OK -".
	/// </summary>
	public LevelInfo (string name, int[,] data) {
		this.name = name;
		this.data = data;
		checksum = Md5.Md5Sum(LevelToString(data));
		owner = "Self";
		type = "Normal";
		moves = "0";
		time = "0";
		
		table = string.Empty;
		levelPosition = string.Empty;
		
		message = name + " " + owner + " " + (checksum == Md5.Md5Sum(LevelToString(this.data)) ? "OK" : "Error") + " " + table + "-" + levelPosition;
	}
	
	/// <summary>
	/// Takes the grid as text in LevelToString's layout and keeps the given checksum as is; message
	/// shows "Error" if that checksum differs from the MD5 of the parsed grid.
	/// </summary>
	public LevelInfo (string name, string data, string checksum, string owner, string type, string moves, string time, string table, string levelPosition) {
		this.name = name;
		this.data = StringToLevel(data);
		this.checksum = checksum;
		this.owner = owner;
		this.type = type;
		this.moves = moves;
		this.time = time;
		
		this.table = table;
		this.levelPosition = levelPosition;

		message = name + " " + owner + " " + (checksum == Md5.Md5Sum(LevelToString(this.data)) ? "OK" : "Error") + " " + table + "-" + levelPosition;
	}
	
	public LevelInfo (string name, int[,] data, string checksum, string owner, string type, string moves, string time, string table, string levelPosition) {
		this.name = name;
		this.data = data;
		this.checksum = checksum;
		this.owner = owner;
		this.type = type;
		this.moves = moves;
		this.time = time;
		
		this.table = table;
		this.levelPosition = levelPosition;
		
		message = name + " " + owner + " " + (checksum == Md5.Md5Sum(LevelToString(this.data)) ? "OK" : "Error") + " " + table + "-" + levelPosition;
	}
	
	/// <summary>
	/// Only data and name are restored; the checksum is recomputed and every other field stays
	/// null.
	/// </summary>
	public LevelInfo (SerializationInfo info, StreamingContext ctxt) {
        data = (int[,])info.GetValue("data", typeof(int[,]));
		name = (string)info.GetValue("name", typeof(string));
		checksum = Md5.Md5Sum(LevelToString(data));
	}
	
	public string ToString() {
		return name + "\n\n" + LevelToString(data) + "\n\n" + checksum;
	}
	
	public void GetObjectData (SerializationInfo info, StreamingContext ctxt) {
        info.AddValue("name", name);
		info.AddValue("data", data);
    }
	
	/// <summary>
	/// Writes each row as a line like "{110, 110, ..., 110},\n"; the array must be at least 8x8 or
	/// the indexing throws.
	/// </summary>
	public static string LevelToString(int[,] level) {
		string temp = string.Empty;
		for (int i = 0; i < 8; i++) {
			temp += "{";
			for (int j = 0; j < 8; j++) {
				if (j == 7) {
					temp += level[i,j] + "},\n";
				} else {
					temp += level[i,j] + ", ";
				}
			}
		}
		return temp;
	}
	
	public static int[,] StringToLevel(string levelFromSpreadsheet) {
		
		// Every cell is overwritten below, because all 64 tokens must parse.
		int[,] level = new int[,]{												
				{110, 110, 110, 110, 110, 110, 110, 110},
				{110, 110, 110, 110, 110, 110, 110, 110},
				{110, 110, 110, 110, 110, 110, 110, 110},
				{110, 110, 110, 110, 110, 110, 110, 110},
				{110, 110, 110, 110, 110, 110, 110, 110},
				{110, 110, 110, 110, 110, 110, 110, 110},
				{110, 110, 110, 110, 110, 110, 110, 110},
				{110, 110, 110, 110, 110, 110, 110, 110}
		};
		
		// Splitting on spaces, newlines, braces and commas leaves bare numbers, which are read row
		// by row. Fewer than 64 throws IndexOutOfRangeException, a non-number throws
		// FormatException, and extra numbers are ignored.
		string[] temp = levelFromSpreadsheet.Split(new char[] { ' ', '\n', '\r', '{', '}', ',' }, System.StringSplitOptions.RemoveEmptyEntries);
		
		int tempIndex = 0;
		for (int i = 0; i < 8; i++) {
			for (int j = 0; j < 8; j++) {
				level[i,j] = Int32.Parse(temp[tempIndex]);
				tempIndex++;
			}
		}
		
		return level;
	}
	
}
