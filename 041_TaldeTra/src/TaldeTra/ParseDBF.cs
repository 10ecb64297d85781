/*
 * Reads a DBF file in one pass. The fixed header gives the record count and the header and record
 * lengths, and the 32-byte field descriptors after it give each column's name, type, width and
 * decimals. ColumnType picks each column's CLR type, and Value turns each trimmed field text into
 * a value of that type.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.IO;
using System.Text;

namespace TaldeTra
{
    /// <summary>
    /// Reads a dBASE (DBF) file, as the POS keeps its DATA tables, into a DataTable: one column
    /// per field (C text, N/F numbers, L logical, D date) and one row per record that is not
    /// marked deleted. An empty field is DBNull.
    /// </summary>
    public static class ParseDBF
    {
        public static DataTable ReadDBF(string path)
        {
            DataTable table = new DataTable(Path.GetFileNameWithoutExtension(path));
            using (BinaryReader reader = new BinaryReader(File.OpenRead(path), Encoding.Default))
            {
                // Skips the first four header bytes, so the little-endian counts are read at
                // offsets 4, 8 and 10; skipping 20 more bytes brings the reader to offset 32,
                // where the descriptors begin.
                reader.ReadBytes(4);
                int recordCount = reader.ReadInt32();
                int headerLength = reader.ReadInt16();
                int recordLength = reader.ReadInt16();
                reader.ReadBytes(20);

                // Field descriptors of 32 bytes each follow up to the 0x0D terminator.
                List<char> types = new List<char>();
                List<int> lengths = new List<int>();
                // Stops at the terminator or when another descriptor would run past the header
                // length, so a header without a terminator still ends the loop.
                while (reader.PeekChar() != 0x0D && reader.BaseStream.Position + 32 <= headerLength)
                {
                    byte[] field = reader.ReadBytes(32);
                    string name = Encoding.ASCII.GetString(field, 0, 11).Split('\0')[0];
                    types.Add((char)field[11]);
                    lengths.Add(field[16]);
                    table.Columns.Add(name, ColumnType((char)field[11], field[17]));
                }
                int fieldCount = types.Count;

                reader.BaseStream.Seek(headerLength, SeekOrigin.Begin);
                for (int r = 0; r < recordCount; r++)
                {
                    byte[] record = reader.ReadBytes(recordLength);
                    // A short read means the file ended early, and a flag byte of '*' marks a
                    // deleted record; both are left out.
                    if (record.Length < recordLength || record[0] == '*')
                    {
                        continue;
                    }
                    DataRow row = table.NewRow();
                    // Byte 0 is the deletion flag, so fields start at 1: with widths 10 and 8 the
                    // fields cover bytes 1-10 and 11-18.
                    int offset = 1;
                    for (int i = 0; i < fieldCount; i++)
                    {
                        string text = Encoding.Default.GetString(record, offset, lengths[i]).Trim();
                        offset += lengths[i];
                        row[i] = Value(types[i], text, table.Columns[i].DataType);
                    }
                    table.Rows.Add(row);
                }
            }
            return table;
        }

        private static Type ColumnType(char type, int decimals)
        {
            switch (type)
            {
                case 'N':
                case 'F':
                    // With 2 decimals a numeric column is double; with 0 decimals it is long.
                    return decimals > 0 ? typeof(double) : typeof(long);
                case 'L':
                    return typeof(bool);
                case 'D':
                    return typeof(DateTime);
                default:
                    return typeof(string);
            }
        }

        private static object Value(char type, string text, Type columnType)
        {
            if (text.Length == 0 || text == "?")
            {
                return DBNull.Value;
            }
            switch (type)
            {
                case 'N':
                case 'F':
                    // Numbers parse as double with the invariant culture and are then converted to
                    // the column type, so "42" in a long column becomes 42L; text that does not
                    // parse throws and ends the read.
                    return Convert.ChangeType(double.Parse(text, CultureInfo.InvariantCulture), columnType);
                case 'L':
                    return "YyTt".IndexOf(text[0]) >= 0;
                case 'D':
                    return DateTime.ParseExact(text, "yyyyMMdd", CultureInfo.InvariantCulture);
                default:
                    return text;
            }
        }
    }
}
