/*
 * Turns text into printable characters by regrouping its bytes into 6-bit values, each offset by
 * 60, and turns such text back. Encode gives four characters per three bytes, plus one more when
 * one or two bytes are left over; Decode reverses that layout. Both go through Encoding.Default,
 * so the handling of non-ASCII text depends on the platform's default encoding.
 */
using UnityEngine;
using System;
using System.Text;
using System.Collections;

public class MD5Code {
	public MD5Code() { }
	
	/// <summary>
	/// 加密
	/// </summary>
	/// <param name="source"></param>
	/// <returns></returns>
	public static string Encode(string source) {
		// 将源字符转变成合适的字符数组
		byte[] bytes = Encoding.Default.GetBytes(source);
		// 返回结果
		byte[] result;
		// 判断返回结果数组的大小
		if (bytes.Length % 3 == 0)
			result = new byte[bytes.Length * 4 / 3];
		else
			result = new byte[bytes.Length * 4 / 3 + 1];
		// 为方便表示做的转换
		byte[] temp = new byte[1];
		// 源字符转变成比特数组创建一个新的集合对象
		BitArray sourceBitArray = new BitArray(bytes);
		// 返回结果表示改结果的比特数组
		BitArray destBitArray = new BitArray(6);
		// 中间结果
		BitArray orderBitArray = new BitArray(sourceBitArray.Length);
		// 对源字符数组进行重新排序
		for (int i = 0, len = sourceBitArray.Length / 8; i < len; i++) {
			// BitArray stores each byte lowest bit first; reversing the eight bits here puts each
			// byte's highest bit first, so the stream reads in natural order.
			for (int n = 7; n >= 0; n--) {
				orderBitArray[i * 8 + n] = sourceBitArray[i * 8 + 7 - n];
			}
		}
		// 循环每6个转换
		for (int i = 0, len = sourceBitArray.Length / 6; i < len; i++) {
			
			// Each 6-bit group is reversed back into lowest-bit-first order, so CopyTo turns it
			// into a byte from 0 to 63.
			for (int j = 0; j < 6; j++) destBitArray[5 - j] = orderBitArray[i * 6 + j];
			destBitArray.CopyTo(temp, 0);
			result[i] = temp[0];
		}
		
		// 对单出来的1-2位进行处理，转换成6位（不足位补高位0）
		if (bytes.Length % 3 == 1) 
			result[result.Length - 1] = (byte)((byte)(bytes[bytes.Length - 1] << 6) >> 2);
		else if (bytes.Length % 3 == 2) 
			result[result.Length - 1] = (byte)((byte)(bytes[bytes.Length - 1] << 4) >> 2);
		
		// 对每个结果数据加60
		for (int i = 0; i < result.Length; i++) result[i] = (byte)(result[i] + 60);
		
		
		// Example: "A" (0x41) gives the group 16 and a leftover of 16, which become 76 and 76, so
		// Encode returns "LL".
		return System.Text.Encoding.Default.GetString(result);
	}
	
	
	/// <summary>
	/// 解密
	/// </summary>
	/// <param name="source"></param>
	/// <returns></returns>
	public static string Decode(string source) {
		// 将源字符转变成合适的字符数组
		byte[] bytes = Encoding.Default.GetBytes(source);
		// 返回结果
		byte[] result = new byte[bytes.Length * 3 / 4];
		// 对源字符数组的每个数据减60
		for (int i = 0; i < bytes.Length; i++) bytes[i] = (byte)(bytes[i] - 60);
		// 对每四个字符进行转换
		for (int i = 0, size = bytes.Length / 4; i < size; i++) {
			// Four 6-bit values rebuild three bytes, split as 6+2, 4+4 and 2+6 bits.
			result[i * 3] = (byte)((byte)(bytes[i * 4] << 2) + (byte)(bytes[i * 4 + 1] >> 4));
			result[i * 3 + 1] = (byte)((byte)(bytes[i * 4 + 1] << 4) + (byte)(bytes[i * 4 + 2] >> 2));
			result[i * 3 + 2] = (byte)((byte)(bytes[i * 4 + 2] << 6) + bytes[i * 4 + 3]);
		}
		// 对最后的结果进行处理
		if (result.Length % 3 == 2) {
			result[result.Length - 2] = (byte)((byte)(bytes[bytes.Length - 3] << 2) + (byte)(bytes[bytes.Length - 2] >> 4));
			result[result.Length - 1] = (byte)((byte)(bytes[bytes.Length - 2] << 4) + (byte)(bytes[bytes.Length - 1] >> 2));
		} else if (result.Length % 3 == 1) {
			// Example: "LL" becomes 16,16 and gives no full group, so 16<<2 plus 16>>4 is 65,
			// which is "A" again.
			result[result.Length - 1] = (byte)((byte)(bytes[bytes.Length - 2] << 2) + (byte)(bytes[bytes.Length - 1] >> 4));
		}
		
		return System.Text.Encoding.Default.GetString(result);
	}
}
