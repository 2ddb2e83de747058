/*
 * Static helpers shared across the game: grid offset tables, string joining, angle packing, binary
 * serialization, screen and camera geometry, enum syncing, shuffling, grid lines, DES encryption,
 * time and base-32 formatting, and hex/bool-array conversion. serializeToBytes and
 * deserializeFromBytes work as a pair, swapping Vector3, Quaternion and Color (and arrays of them)
 * for the serializable MyVector3, MyQuaternion and MyColor classes and back. The S and B angle
 * helpers build on v2ToAngle and angleToV2 and quantize the angle into a ushort or a byte. encrypt
 * and decrypt share the static strKey and strIV, while encryptDES and decryptDES take their key
 * and IV as arguments.
 */
using System.Collections.Generic;
using System.Runtime.Serialization.Formatters.Binary;
using System;
using System.IO;
using System.Text;
using System.Security.Cryptography;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using Sirenix.OdinInspector;

public class MyUtility
{
    /// <summary>
    /// Two full-width spaces, used by toStoryFromat as the paragraph indent.
    /// </summary>
    private const string tab = "　　";

    //-------------矩陣---------
    //4表示左下，因為2x2,4倍size
    public static readonly int[,] grid_4 = new int[,]
    {
            {0,0},
            {1,0},
            {0,1},
            {1,1}
    };
    //以自己為中心的周圍8格（觀測範圍3x3）
    public static readonly int[,] near_8 = new int[,]
    {
            {0,1},
            {-1,1},
            {-1,0},
            {-1,-1},
            {0,-1},
            {1,-1},
            {1,0},
            {1,1}
    };
    /// <summary>
    /// Same eight directions and order as near_8, as float vectors. Each diagonal uses 0.7 on both
    /// axes, giving a length of about 0.99, close to unit length.
    /// </summary>
    public static readonly float[,] circle_8 = new float[,]
    {
            {0f,1f},
            {-0.7f,0.7f},
            {-1f,0f},
            {-0.7f,-0.7f},
            {0f,-1f},
            {0.7f,-0.7f},
            {1f,0f},
            {0.7f,0.7f}
    };
    //以自己為中心的周圍24格（觀測範圍5x5）
    public static readonly int[,] near_24 = new int[,]
    {
            {0,1},
            {-1,1},
            {-1,0},
            {-1,-1},
            {0,-1},
            {1,-1},
            {1,0},
            {1,1},
            {0,2},
            {-1,2},
            {-2,2},
            {-2,1},
            {-2,0},
            {-2,-1},
            {-2,-2},
            {-1,-2},
            {0,-2},
            {1,-2},
            {2,-2},
            {2,-1},
            {2,0},
            {2,1},
            {2,2},
            {1,2},
    };
    //4表示，以自己為中心，上左下右
    public static readonly int[,] near_4 = new int[,]
    {
            {0,1},
            {-1,0},
            {0,-1},
            {1,0},
    };
    //--------------------------------
    public static string joinStr<T>(T[] arr, string separate = ", ", Func<T, string> act = null)
    {
        // Null or empty input gives "". Otherwise each element is formatted by act when one is
        // given, or by ToString if not, and separate goes only between items, so {1,2,3} gives "1,
        // 2, 3".
        if (arr == null || arr.Length == 0)
        {
            return "";
        }
        string str = "";
        for (int i = 0; i < arr.Length; i++)
        {
            if (act == null)
            {
                str += arr[i].ToString();
            }
            else
            {
                str += act(arr[i]);
            }
            if (i < arr.Length - 1)
            {
                str += separate;
            }
        }
        return str;
    }
    public static string joinStr<T>(List<T> arr, string separate = ", ", Func<T, string> act = null)
    {
        // Produces the same output as the array overload, built with a StringBuilder.
        if (arr == null || arr.Count == 0)
        {
            return "";
        }
        StringBuilder sb = new StringBuilder();
        for (int i = 0; i < arr.Count; i++)
        {
            if (act == null)
            {
                sb.Append(arr[i].ToString());
            }
            else
            {
                sb.Append(act(arr[i]));
            }
            if (i < arr.Count - 1)
            {
                sb.Append(separate);
            }
        }
        return sb.ToString();
    }


    /// <summary>
    /// Returns the counterclockwise angle from up, in the range 0 to 360. For example, (1,0) has
    /// Vector2.Angle 90, and because x &gt; 0 the result is 270.
    /// </summary>
    public static float v2ToAngle(Vector2 v)
    {
        float angle = Vector2.Angle(Vector2.up, v);
        if (v.x > 0)
        {
            angle = 360 - angle;
        }
        return angle;
    }
    /// <summary>
    /// Inverse of v2ToAngle: rotating up by 270 degrees about z gives (1,0).
    /// </summary>
    public static Vector2 angleToV2(float angle)
    {
        return Quaternion.Euler(0, 0, angle) * Vector2.up;
    }
    public static ushort v2ToAngleS(Vector2 v)
    {
        // Scales 0–360 onto 0–65535 and truncates, so 270 becomes 49151, which angleToV2S maps
        // back to about 269.998.
        return (ushort)((v2ToAngle(v) / 360) * 65535);
    }
    public static Vector2 angleToV2S(ushort angle)
    {
        return angleToV2((angle / 65535.0f) * 360);
    }
    public static byte v2ToAngleB(Vector2 v)
    {
        // Same scaling onto 0–255. For example, 270 becomes 191, which angleToV2B maps back to
        // about 269.6, so precision is about 1.4 degrees.
        return (byte)((v2ToAngle(v) / 360) * 255);
    }
    public static Vector2 angleToV2B(byte angle)
    {
        return angleToV2((angle / 255.0f) * 360);
    }

    /// <summary>
    /// 取隨機的向量
    /// </summary>
    /// <param name="scale">縮放</param>
    /// <param name="onEdge">是否只限於邊界</param>
    /// <returns></returns>
    public static Vector2 getRandomVector2(float scale = 1f, bool onEdge = false)
    {
        // Samples a point in the square from -1 to 1 and normalizes it to a direction. The length
        // is either exactly scale or a random value from 0 to scale.
        Vector2 target = new Vector2();
        target.x = UnityEngine.Random.Range(-1f, 1f);
        target.y = UnityEngine.Random.Range(-1f, 1f);
        if (onEdge)
        {
            return target.normalized * scale;
        }
        else
        {
            return target.normalized * UnityEngine.Random.Range(0, scale);
        }
    }
    public static Vector3 getScreenPoint(Vector3 worldPos)
    {
        Vector3 v = Camera.main.WorldToScreenPoint(worldPos);
        // Flips y so it is measured from the top of the screen. With a screen height of 1080, a
        // screen y of 100 becomes 980.
        v.y = -v.y;
        v.y += Screen.height;
        return v;
    }
    public static Vector3 getScreenPoint(GameObject obj)
    {
        return getScreenPoint(obj.transform.position);
    }


    /// <summary>
    /// A null input gives an empty array, which deserializeFromBytes turns back into null.
    /// </summary>
    public static byte[] serializeToBytes(object data)
    {
        if (data == null)
        {
            return new byte[0];
        }
        // The Unity values are swapped for their My* mirror classes before formatting, and
        // deserializeFromBytes reverses the swap.
        if (data is Vector3)
        {
            data = new MyVector3((Vector3)data);
        }
        else if (data is Quaternion)
        {
            data = new MyQuaternion((Quaternion)data);
        }
        else if (data is Color)
        {
            data = new MyColor((Color)data);
        }
        else if (data is Vector3[])
        {
            Vector3[] d = (Vector3[])data;
            MyVector3[] n = new MyVector3[d.Length];
            for (int i = 0; i < n.Length; i++)
            {
                n[i] = new MyVector3(d[i]);
            }
            data = n;
        }
        else if (data is Quaternion[])
        {
            Quaternion[] d = (Quaternion[])data;
            MyQuaternion[] n = new MyQuaternion[d.Length];
            for (int i = 0; i < n.Length; i++)
            {
                n[i] = new MyQuaternion(d[i]);
            }
            data = n;
        }
        else if (data is Color[])
        {
            Color[] d = (Color[])data;
            MyColor[] n = new MyColor[d.Length];
            for (int i = 0; i < n.Length; i++)
            {
                n[i] = new MyColor(d[i]);
            }
            data = n;
        }


        MemoryStream memoryStream = new MemoryStream();
        new BinaryFormatter().Serialize(memoryStream, data);
        return memoryStream.ToArray();
    }
    public static object deserializeFromBytes(byte[] binData)
    {
        if (binData == null)
        {
            return null;
        }
        if (binData.Length == 0)
        {
            return null;
        }
        BinaryFormatter binaryFormatter = new BinaryFormatter();
        MemoryStream memoryStream = new MemoryStream(binData);
        object retData = null;
        // Any formatter exception leaves retData null, which is logged with the input length and
        // then returned.
        try
        {
            retData = binaryFormatter.Deserialize(memoryStream);
        }
        catch (Exception)
        {
        }
        if (retData == null)
        {
            Debug.Log("null:" + binData.Length);
        }
        if (retData is MyVector3)
        {
            retData = ((MyVector3)retData).to();
        }
        else if (retData is MyQuaternion)
        {
            retData = ((MyQuaternion)retData).to();
        }
        else if (retData is MyColor)
        {
            retData = ((MyColor)retData).to();
        }
        else if (retData is MyVector3[])
        {
            MyVector3[] d = (MyVector3[])retData;
            Vector3[] n = new Vector3[d.Length];
            for (int i = 0; i < n.Length; i++)
            {
                n[i] = d[i].to();
            }
            retData = n;
        }
        else if (retData is MyQuaternion[])
        {
            MyQuaternion[] d = (MyQuaternion[])retData;
            Quaternion[] n = new Quaternion[d.Length];
            for (int i = 0; i < n.Length; i++)
            {
                n[i] = d[i].to();
            }
            retData = n;
        }
        else if (retData is MyColor[])
        {
            MyColor[] d = (MyColor[])retData;
            Color[] n = new Color[d.Length];
            for (int i = 0; i < n.Length; i++)
            {
                n[i] = d[i].to();
            }
            retData = n;
        }
        return retData;
    }

    /// <summary>
    /// Moves the point toward the camera by height / cos(angle), where angle is between the mouse
    /// ray and straight down. For example, at 60 degrees with height 1, width is 1.732 and the move
    /// is 2. MoveTowards stops at the camera position.
    /// </summary>
    public static void moveTowardCamera(ref Vector3 point, float height)
    {
        Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
        float angle = Vector3.Angle(ray.direction, Vector3.down) * Mathf.Deg2Rad;
        float high = height;
        float width = Mathf.Tan(angle) * high;
        float magnitude = new Vector2(high, width).magnitude;
        point = Vector3.MoveTowards(point, Camera.main.transform.position, magnitude);
    }

    /// <summary>
    /// Returns null when GameObject.Find finds no object; only active objects are searched.
    /// </summary>
    public static T findComponent<T>(string objName) where T : Component
    {
        GameObject obj = GameObject.Find(objName);
        if (obj)
        {
            return obj.GetComponent<T>();
        }
        else
        {
            return null;
        }
    }
    /// <summary>
    /// The int overload excludes max, so random(0, 3) gives 0, 1 or 2. The float overload includes
    /// max.
    /// </summary>
    public static int random(int min, int max)
    {
        return UnityEngine.Random.Range(min, max);
    }

    public static float random(float min, float max)
    {
        return UnityEngine.Random.Range(min, max);
    }
    /// <summary>
    /// Keeps a string and an enum value in sync. An empty str is filled from value, a parsable str
    /// overwrites value, and an unknown str is replaced by the name of value with a warning.
    /// Parsing is case-sensitive.
    /// </summary>
    public static void fitEnum<T>(ref string str, ref T value) where T : struct, IConvertible
    {
        if (string.IsNullOrEmpty(str))
        {
            str = Enum.GetName(typeof(T), value);
            return;
        }
        try
        {
            T v = (T)Enum.Parse(typeof(T), str);
            if (!v.Equals(value))
            {
                value = v;
            }
        }
        catch (ArgumentException)
        {
            string cachaStr = str;
            str = value.ToString();
            Debug.LogWarning(string.Format("找不到列舉{0}，將以{1}取代", cachaStr, str));
        }
    }
    /// <summary>
    /// Swaps each position with a random index drawn from the whole range. Arrays of length 0 or 1
    /// are left untouched.
    /// </summary>
    public static void shuffle(Array arr)
    {
        if (arr == null || arr.Length <= 1)
        {
            return;
        }
        for (int i = 0; i < arr.Length; i++)
        {
            int r = random(0, arr.Length);
            object obj = arr.GetValue(i);
            arr.SetValue(arr.GetValue(r), i);
            arr.SetValue(obj, r);
        }
    }

    public static void shuffle<T>(List<T> list)
    {
        if (list == null || list.Count <= 1)
        {
            return;
        }
        for (int i = 0; i < list.Count; i++)
        {
            int r = random(0, list.Count);
            T data = list[i];
            list[i] = list[r];
            list[r] = data;
        }
    }
    /// <summary>
    /// Converts the sprite's pixel rect into 0–1 texture coordinates. For example, a 32x32 rect at
    /// (64,0) in a 256x256 texture gives (0.25, 0, 0.125, 0.125).
    /// </summary>
    public static Rect getSpriteUV(Sprite sp)
    {
        return new Rect()
        {
            x = sp.rect.x / sp.texture.width,
            y = sp.rect.y / sp.texture.height,
            width = sp.rect.width / sp.texture.width,
            height = sp.rect.height / sp.texture.height,
        };
    }
    /// <summary>
    /// Endpoints are rounded to the nearest integer before tracing.
    /// </summary>
    public static Vector2[] findLine(Vector2 v0, Vector2 v1)
    {
        int x0 = Mathf.RoundToInt(v0.x);
        int y0 = Mathf.RoundToInt(v0.y);

        int x1 = Mathf.RoundToInt(v1.x);
        int y1 = Mathf.RoundToInt(v1.y);

        return findLine(x0, y0, x1, y1);
    }
    /// <summary>
    /// Grid cells from (x0,y0) to (x1,y1), both included, using Bresenham's stepping. For example,
    /// (0,0) to (3,1) gives (0,0), (1,0), (2,1), (3,1).
    /// </summary>
    public static Vector2[] findLine(int x0, int y0, int x1, int y1)
    {
        int dx = Mathf.Abs(x1 - x0);
        int dy = Mathf.Abs(y1 - y0);

        // One point per step along the longer axis, plus the start.
        int num = Mathf.Max(dx, dy) + 1;
        Vector2[] path = new Vector2[num];

        int step_x = x0 < x1 ? 1 : -1;
        int step_y = y0 < y1 ? 1 : -1;

        // err tracks the drift from the ideal line. Doubling it in e2 decides whether x, y or both
        // advance on each step.
        int err = dx - dy;
        for (int i = 0; i < num; i++)
        {
            path[i] = new Vector2(x0, y0);

            int e2 = 2 * err;
            if (e2 > -dy)
            {
                err -= dy;
                x0 += step_x;
            }
            if (e2 < dx)
            {
                err += dx;
                y0 += step_y;
            }
        }
        return path;
    }

    //加密
    #region 加密解密

    public static string strKey = "KEY_HERE";
    public static string strIV = "IV__HERE";
    /// <summary>
    /// Transforms are rebuilt on every call, so changes to strKey or strIV take effect on the next
    /// call.
    /// </summary>
    private static ICryptoTransform enct; //加密函式
    private static ICryptoTransform dect; //解密函式

    /// <summary>
    /// The DES key and IV are the UTF-8 bytes of strKey and strIV, and DES requires each to be 8
    /// bytes. Only the bytes from offset onward are encrypted.
    /// </summary>
    public static byte[] encrypt(byte[] bytes, MemoryStream ms = null, int offset = 0)
    {
        if (ms == null)
        {
            ms = new MemoryStream();
        }
        enct = new DESCryptoServiceProvider().CreateEncryptor(Encoding.UTF8.GetBytes(strKey), Encoding.UTF8.GetBytes(strIV));
        CryptoStream cs = new CryptoStream(ms, enct, CryptoStreamMode.Write);
        cs.Write(bytes, offset, bytes.Length - offset);
        cs.FlushFinalBlock();
        // ToArray returns the whole stream, so any content already in a caller-supplied ms comes
        // before the output.
        return ms.ToArray();
    }
    /// <summary>
    /// Mirror of encrypt using the same strKey and strIV. The data must be ciphertext produced with
    /// that key and IV.
    /// </summary>
    public static byte[] decrypt(byte[] bytes, MemoryStream ms = null, int offset = 0)
    {
        if (ms == null)
        {
            ms = new MemoryStream();
        }
        //宣告密鑰轉換
        //DES 數據加密標準 (Data Encryption Standard)，屬於對稱式加密演算法
        dect = new DESCryptoServiceProvider().CreateDecryptor(Encoding.UTF8.GetBytes(strKey), Encoding.UTF8.GetBytes(strIV));
        CryptoStream cs = new CryptoStream(ms, dect, CryptoStreamMode.Write);

        //將字節流寫入解密流
        cs.Write(bytes, offset, bytes.Length - offset);
        //將緩衝區中的當前狀態更新到基礎流，然後清除緩衝區
        cs.FlushFinalBlock();
        return ms.ToArray();
    }

    #endregion

    /// <summary>
    /// Mathf.Round sends halves to the even integer, so 2.5 gives 2 and 3.5 gives 4.
    /// </summary>
    public static Vector2 round(Vector2 v)
    {
        v.x = Mathf.Round(v.x);
        v.y = Mathf.Round(v.y);
        return v;
    }
    /// <summary>
    /// Indents the first line and every line after a newline with two full-width spaces. Null or
    /// empty text is returned unchanged.
    /// </summary>
    public static string toStoryFromat(string str)
    {
        if (string.IsNullOrEmpty(str))
        {
            return str;
        }
        str = tab + str;
        str = str.Replace("\n", "\n　　");
        return str;
    }
    /// <summary>
    /// Minutes are not wrapped at 60, and milisec holds hundredths. For example, 125.678 gives min
    /// 2, sec 5 and milisec 67.
    /// </summary>
    public static void getMinSec(float time, out int min, out int sec, out int milisec)
    {
        int aTime = Mathf.FloorToInt(time);
        min = Mathf.FloorToInt((float)aTime / 60);
        sec = aTime % 60;
        milisec = (Mathf.FloorToInt(time * 100)) % 100;
    }
    public static string getMinSecStr(float time)
    {
        int aTime = Mathf.FloorToInt(time);
        int min = Mathf.FloorToInt((float)aTime / 60);
        int sec = aTime % 60;
        // 125.678 formats as "2:05".
        return string.Format("{0}:{1:00}", min, sec);
    }

    /// <summary>
    /// Builds the base-32 digits least significant first and then reverses them. Digits 10–31 map
    /// to 'a'–'v' by adding 87. For example, 1000 is 31*32+8, which gives "v8".
    /// </summary>
    public static string ConvertTo32(int i)
    {
        string s = "";
        int iTemp;
        while (i >= 32)
        {
            iTemp = i % 32;
            if (iTemp < 10)
            {
                s += iTemp.ToString();
            }
            else
            {
                s += Convert.ToChar(iTemp + 87).ToString();
            }
            i = i / 32;
        }
        if (i < 10)
        {
            s += i.ToString();
        }
        else
        {
            s += Convert.ToChar(i + 87).ToString();
        }
        char[] cTmp = s.ToCharArray();
        Array.Reverse(cTmp);

        return new string(cTmp).ToLower();
    }

    public static int ConvertFrom32(string s)
    {
        return 0;
    }

    /// <summary>
    /// 判斷字串裏面是否有中文
    /// </summary>
    /// <param name="strInputString">字符串</param>
    /// <returns></returns>
    public static bool hasChineseString(string strInputString)
    {
        bool blnResult = false;
        if (string.IsNullOrEmpty(strInputString))
        {
            return blnResult;
        }
        // Code points from U+4E00 to U+9FFF are the CJK Unified Ideographs block.
        var t1 = System.Convert.ToInt32("4e00", 16);
        var t2 = System.Convert.ToInt32("9fff", 16);
        if (strInputString != "")
        {
            for (int i = 0; i < strInputString.Length; i++)
            {
                int k = char.ConvertToUtf32(strInputString, i);
                if (k >= t1 && k <= t2)
                {
                    blnResult = true;
                    break;
                }
            }
        }
        return blnResult;
    }

    /// <summary>
    /// 16進位字串轉成bool陣列
    /// </summary>
    /// <param name="str"></param>
    /// <param name="len">強制指定bool長度</param>
    /// <returns></returns>
    public static bool[] strToBoolArr(string str, int len)
    {
        // Bits past len are dropped and missing bits stay false.
        bool[] arr = new bool[len];
        if (string.IsNullOrEmpty(str))
        {
            return arr;
        }
        else
        {
            StringBuilder sb = new StringBuilder();
            for (int i = 0; i < str.Length; i++)
            {
                //2進位表示
                string binary = Convert.ToString(Convert.ToInt32(str[i] + "", 16), 2);
                //補足0000
                if (binary.Length == 3)
                {
                    sb.Append("0");
                }
                else if (binary.Length == 2)
                {
                    sb.Append("00");
                }
                else if (binary.Length == 1)
                {
                    sb.Append("000");
                }
                sb.Append(binary);
            }
            string sbStr = sb + "";
            // Reversal puts the least significant bit of the last hex digit at index 0. For
            // example, "a3" gives the bits 10100011, which reverse to
            // true,true,false,false,false,true,false,true.
            sbStr = revertString(sbStr);
            for (int i = 0; i < arr.Length; i++)
            {
                if (i < sbStr.Length)
                {
                    arr[i] = (sbStr[i] == '1');
                }
            }
        }
        return arr;
    }

    /// <summary>
    /// Inverse of strToBoolArr. The highest index becomes the leading bit, and leading zero hex
    /// digits are stripped, so the 8-bit example above gives "a3" again.
    /// </summary>
    public static string boolArrToStr(bool[] boolArr)
    {
        StringBuilder sb = new StringBuilder();
        for (int i = boolArr.Length - 1; i >= 0; i--)
        {
            sb.Append(boolArr[i] ? '1' : '0');
        }
        StringBuilder sb16 = new StringBuilder();
        //先取出開頭
        int lastLen = sb.Length % 4;
        // When the length is not a multiple of 4, the leftover leading bits form the first hex
        // digit. For example, 5 bits 10001 give "1" and then "1", making "11".
        if (lastLen > 0)
        {
            string c = Convert.ToString(Convert.ToInt32(sb.ToString(0, lastLen), 2), 16);
            sb16.Append(c);
        }
        //每4位一組
        int totalLoop = (sb.Length - lastLen) / 4;
        for (int i = 0; i < totalLoop; i++)
        {
            string c = Convert.ToString(Convert.ToInt32(sb.ToString(lastLen + (i * 4), 4), 2), 16);
            sb16.Append(c);
        }

        // If every digit is '0', start stays 0 and the whole zero string is returned, so 8 false
        // values give "00".
        int start = 0;
        for (int i = 0; i < sb16.Length; i++)
        {
            if (sb16[i] != '0')
            {
                start = i;
                break;
            }
        }
        return sb16.ToString(start, sb16.Length - start);
    }

    /// <summary>
    /// Reverses by char, so surrogate pairs are split.
    /// </summary>
    public static string revertString(string str)
    {
        char[] charArray = str.ToCharArray();
        Array.Reverse(charArray);
        return new string(charArray);
    }

    /// <summary>
    /// The key and IV are ASCII-encoded and the text is UTF-8. The ciphertext is returned as
    /// Base64, which decryptDES accepts with the same key and IV.
    /// </summary>
    public static string encryptDES(string source, string keyStr, string ivStr)
    {
        DESCryptoServiceProvider dsp = new DESCryptoServiceProvider();

        byte[] desKey = System.Text.Encoding.ASCII.GetBytes(keyStr);
        byte[] desIv = System.Text.Encoding.ASCII.GetBytes(ivStr);
        byte[] btDecrypted = System.Text.Encoding.UTF8.GetBytes(source);


        dsp.Key = desKey;
        dsp.IV = desIv;
        string sResult = "";
        using (MemoryStream ms = new MemoryStream())
        {
            using (CryptoStream cs = new CryptoStream(ms, dsp.CreateEncryptor(), CryptoStreamMode.Write))
            {
                cs.Write(btDecrypted, 0, btDecrypted.Length);
                cs.FlushFinalBlock();

                sResult = Convert.ToBase64String(ms.ToArray());
            }
        }
        return sResult;
    }

    /// <summary>
    /// hexString is decoded as Base64, not hex, then decrypted and read back as UTF-8 text.
    /// </summary>
    public static string decryptDES(string hexString, string keyStr, string ivStr)
    {
        DESCryptoServiceProvider dsp = new DESCryptoServiceProvider();
        byte[] desKey = System.Text.Encoding.ASCII.GetBytes(keyStr);
        byte[] desIv = System.Text.Encoding.ASCII.GetBytes(ivStr);
        dsp.Key = desKey;
        dsp.IV = desIv;
        byte[] btDecrypted = Convert.FromBase64String(hexString);
        using (MemoryStream ms = new MemoryStream())
        {
            using (CryptoStream cs = new CryptoStream(ms, dsp.CreateDecryptor(), CryptoStreamMode.Write))
            {
                cs.Write(btDecrypted, 0, btDecrypted.Length);
                cs.FlushFinalBlock();

                return Encoding.UTF8.GetString(ms.ToArray());
            }
        }
    }
}


/// <summary>
/// Serializable mirror of Vector3 with a parameterless constructor. to() rebuilds the Unity value.
/// </summary>
[System.Serializable]
public class MyVector3
{
    public float x;
    public float y;
    public float z;
    public MyVector3() { }
    public MyVector3(Vector3 v)
    {
        x = v.x;
        y = v.y;
        z = v.z;
    }
    public Vector3 to()
    {
        return new Vector3(x, y, z);
    }
}
/// <summary>
/// Serializable mirror of Quaternion, converted both ways by serializeToBytes and
/// deserializeFromBytes.
/// </summary>
[System.Serializable]
public class MyQuaternion
{
    public float x;
    public float y;
    public float z;
    public float w;
    public MyQuaternion() { }
    public MyQuaternion(Quaternion v)
    {
        x = v.x;
        y = v.y;
        z = v.z;
        w = v.w;
    }
    public Quaternion to()
    {
        return new Quaternion(x, y, z, w);
    }
}

/// <summary>
/// Serializable mirror of Color, using the same round-trip as the other My* classes.
/// </summary>
[System.Serializable]
public class MyColor
{
    public float r;
    public float g;
    public float b;
    public float a;
    public MyColor() { }
    public MyColor(Color c)
    {
        r = c.r;
        g = c.g;
        b = c.b;
        a = c.a;
    }
    public Color to()
    {
        return new Color(r, g, b, a);
    }
}
