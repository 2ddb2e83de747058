/*
 * Static helpers for a 2D Unity game. They convert between direction vectors and degree angles,
 * sort angles into four or eight sectors, and pick random, nearest or farthest points. They also
 * clamp and project positions, test screen rectangles, parse tab-separated text into dictionaries,
 * and format numbers, times and strings. The angle helpers build on each other: Angle2dir feeds
 * the circle, random-direction and bullet-direction helpers, and AngleNormalize feeds the
 * eight-way sector test. The only shared state is the rolling counter behind GetRandomID and a
 * one-slot raycast buffer reused by CheckTargetLineColl.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;

using UnityEngine;

public class AngleTool
{
    /// <summary>
    /// Counter behind GetRandomID, shared by every caller; it starts at 0 and is only written by
    /// GetRandomID.
    /// </summary>
    static int randomID;
    /// <summary>
    /// 用於對齊射出方向,主要給予SPINE及其他圖片需要翻轉的角度計算
    /// Transform會跟著方向轉向，但圖片保持右側上方
    /// </summary>
    /// <param name="dir"></param>
    /// <returns></returns>
    public static float dir2DtoAngleZFlip(Vector2 dir)
    {
        /// 求得反正切弧度 弧度轉角度 再轉換為0~360內
        float angle = Mathf.Atan2(dir.x, dir.y) * Mathf.Rad2Deg;

        // Atan2 is called with x and y swapped, and adding 270 then reflecting with 360 - X turns
        // that back into the usual counter-clockwise angle from +x in [0,360). For example, (1,0)
        // → 90+270=360 → 0; (0,1) → 0+270=270 → 90; (0,-1) → 180+270=450 → 90 → 270. Since Atan2
        // lies in -180..180, the +270 keeps the value at 90 or more, so the remainder never sees a
        // negative.
        angle = angle + 270f;

        /// 翻轉成右側上方：360-X
        angle = (360 - (angle % 360)) % 360;
        return angle;
    }

    /// <summary>
    /// 一整個圖片直接轉動(普通使用)
    /// </summary>
    /// <param name="dir"></param>
    /// <returns></returns>
    public static float dir2DtoAngleZ(Vector2 dir)
    {
        /// 求得反正切弧度 弧度轉角度 再轉換為0~360內
        return (Mathf.Atan2(dir.y, dir.x) * Mathf.Rad2Deg + 180) % 360;
    }

    /// <summary>
    /// 搖桿配合UI使用
    /// </summary>
    /// <param name="dir"></param>
    /// <returns></returns>
    public static float dir2DtoAngleMatchStick(Vector2 dir)
    {
        /// 求得反正切弧度 弧度轉角度 再轉換為0~360內
        float angle = Mathf.Atan2(dir.y, dir.x) * Mathf.Rad2Deg;

        // The result is measured clockwise from +y, like a compass: (0,1) → 90+270=360 → 0; (1,0)
        // → 270 → 90; (0,-1) → 180; (-1,0) → 450 → 90 → 270. The +270 keeps the value positive
        // before the remainder.
        angle = angle + 270f;
        /// 翻轉：360-X
        angle = (360 - (angle % 360)) % 360;
        return angle;
    }

    /// <summary>
    /// 檢查角度為左右嗎
    /// </summary>
    /// <param name="angle"></param>
    /// <param name="isFlip"></param>
    /// <returns></returns>
    public static bool IsAngleRightAndLeft(float angle, bool isFlip = true)
    {
        // C# % keeps the sign, so negative angles stay negative here; for example, -100 counts as
        // outside 90..270.
        angle = angle % 360;
        // With isFlip, true means the angle points into the right half (below 90 or above 270);
        // without it the answer is inverted. The boundaries 90 and 270 belong to the 90..270 band
        // in both modes.
        if (isFlip)
        {
            if ((angle >= 90) && (angle <= 270))
            {
                return false;
            }
            else
            {
                return true;
            }
        }
        else
        {
            if ((angle >= 90) && (angle <= 270))
            {
                return true;
            }
            else
            {
                return false;
            }
        }
    }

    /// <summary>
    /// 檢查角度四向移動，配合隨機角度區間，有些會喜歡上下左右增加誤差區間
    /// </summary>
    /// <param name="angle"></param>
    /// <returns></returns>
    public static int GetAngleFourWay(float angle)
    {
        // Bands are half-open: (45,135] → 3, (225,315] → 2, above 315 or up to 45 → 0, and
        // (135,225] → 1. A negative input is not normalized, so -90 stays -90 and lands in 0.
        angle = angle % 360;
        if ((angle > 45) && (angle <= 135))
        {
            return 3;
        }
        if ((angle > 225) && (angle <= 315))
        {
            return 2;
        }
        if ((angle > 315) || (angle <= 45))
        {
            return 0;
        }
        else
        {
            return 1;
        }
    }

    /// <summary>
    /// Maps any angle into [0,360) using the sign-keeping C# remainder: -30 → -30 → 330; 725 → 5.
    /// </summary>
    public static float AngleNormalize(float angle)
    {
        angle = angle % 360;
        if (angle < 0)
        {
            angle = 360 + angle;
        }
        return angle;
    }

    /// <summary>
    /// Returns a sector 0..7, each centred on i*45 degrees. allowValue narrows the even (axis)
    /// sectors and widens the odd (diagonal) ones by the same amount, so with allowValue 5 an axis
    /// sector spans ±17.5 and a diagonal ±27.5.
    /// </summary>
    public static int GetAngleEightWay(float angle, float allowValue = 0f)
    {
        angle = angle % 360;
        int wayNum = 8;
        float segmentAngle = 45;
        float normalUse = 22.5f;
        float useValue = normalUse;
        float checkMin;
        float checkMax;
        for (int i = 0; i < wayNum; i++)
        {
            if (i % 2 == 0)
            {
                useValue = normalUse - allowValue;
            }
            else
            {
                useValue = normalUse + allowValue;
            }

            // For i = 0 the range wraps (with allowValue 0, min 337.5 and max 22.5), so the test
            // below cannot pass. Angles around 0 fall through to the final return of 0, as does
            // any negative input that the remainder left below 0.
            checkMin = AngleNormalize(i * segmentAngle - useValue);
            checkMax = AngleNormalize(i * segmentAngle + useValue);
            // Example: angle 60 with allowValue 5 fails i=0, then i=1 gives (17.5,72.5], so 1 is
            // returned.
            if ((angle > checkMin) && (angle <= checkMax))
            {
                return i;
            }
        }
        return 0;
    }

    public static string ParseWebFolderPath(string path)
    {
        string getPath = "";
        // GetFullPath resolves a relative path against the current working directory before it is
        // split.
        string output = Path.GetFullPath(path);
        Debug.Log(output);
        /// 輸出的話會是以左斜線的方式 還要轉成右斜線的網址
        // Only backslashes are split on, so this targets Windows paths; the loop adds a trailing
        // slash after every piece, including the last folder.
        string[] splitResult = output.Split('\\');
        /// 每個資料都要有/ 最後一個資料夾結束也要有/
        getPath = "file:///";
        foreach (string item in splitResult)
        {
            getPath = getPath + item + "/";
        }
        Debug.Log("result:" + getPath);

        return getPath;
    }

    /// <summary>
    /// 直接輸入角度算出四向移動大概對應的方向向量2DV3
    /// </summary>
    /// <param name="angle"></param>
    /// <returns></returns>
    public static float SnapAngleFourWay(float angle)
    {
        // Uses the same bands as GetAngleFourWay but returns each sector's centre angle: code 3 ↔
        // 90, 2 ↔ 270, 0 ↔ 0, 1 ↔ 180. For example, 100 → 90 and 200 → 180.
        angle = angle % 360;
        if ((angle > 45) && (angle <= 135))
        {
            return 90;
        }
        if ((angle > 225) && (angle <= 315))
        {
            return 270;
        }
        if ((angle > 315) || (angle <= 45))
        {
            return 0;
        }
        else
        {
            return 180;
        }
    }

    /// <summary>
    /// Rotates by 90 degrees and keeps the length. The default turns clockwise, (1,0) → (0,-1);
    /// isReverse turns counter-clockwise, (1,0) → (0,1).
    /// </summary>
    public static Vector2 GetVerticalDir(Vector2 inputDir, bool isReverse = false)
    {
        if (isReverse)
            return new Vector2(-inputDir.y, inputDir.x);
        else
            return new Vector2(inputDir.y, -inputDir.x);
    }
    /// <summary>
    /// 將輸入角度轉成二維向量
    /// </summary>
    /// <param name="angle"></param>
    /// <returns></returns>
    public static Vector2 Angle2dir(float angle)
    {
        // The angle is in degrees, counter-clockwise from +x: 0 → (1,0), 90 → about (0,1).
        float argc = angle * Mathf.Deg2Rad;
        float output_x = Mathf.Cos(argc);
        float output_y = Mathf.Sin(argc);
        return new Vector2(output_x, output_y).normalized;
    }

    /// <summary>
    /// 敵機做出位置去判斷是否在玩家面向的區間內
    /// </summary>
    /// <param name="angleA"></param>
    /// <param name="angleB"></param>
    /// <param name="angleRange"></param>
    /// <returns></returns>
    public static bool CheckAngleInRange(float angleA, float angleB, float angleRange)
    {
        bool isOk = false;
        // Three differences cover the wrap-around between angles: A=350, B=10 gives 340, 20 and
        // 700, and 20 passes a range of 30.
        float test1 = Mathf.Abs(angleA - angleB);
        float test2 = Mathf.Abs(angleA - (angleB + 360));
        float test3 = Mathf.Abs(angleA + 360 - angleB);
        if (test1 <= angleRange)
        {
            isOk = true;
        }
        if (test2 <= angleRange)
        {
            isOk = true;
        }
        if (test3 <= angleRange)
        {
            isOk = true;
        }

        return isOk;
    }

    /// <summary>
    /// 取得兩個角度的差值
    /// </summary>
    /// <returns></returns>
    public static float AngleDifference(float angleA, float angleB)
    {
        // Takes the smallest of the direct gap and the gaps with either angle shifted by 360, so
        // 350 and 10 give 20 rather than 340. The starting value caps the result at 360.
        float[] randomArray = new float[3];
        randomArray[0] = Mathf.Abs(angleA - angleB);
        randomArray[1] = Mathf.Abs(angleA - (angleB + 360));
        randomArray[2] = Mathf.Abs(angleA + 360 - angleB);
        float minNum = 360;
        for (int i = 0; i < randomArray.Length; i++)
        {
            if (randomArray[i] < minNum)
            {
                minNum = randomArray[i];
            }
        }
        return minNum;
    }

    /// <summary>
    /// 從輸入的角度配合距離與中心點去計算出應該要在的位置
    /// </summary>
    /// <returns></returns>
    public static Vector2 GetCirelePos(float angle, float dis, Vector2 center = default)
    {
        // Angle 0 with dis 2 and center (1,1) gives (3,1); a negative dis places the point on the
        // opposite side of center.
        Vector2 dir = Angle2dir(angle);
        dir.Normalize();
        return center + (dir * dis);
    }

    /// <summary>
    /// 取得隨機距離並使其只會在圓的內圍
    /// </summary>
    /// <param name="dis"></param>
    /// <param name="center"></param>
    /// <returns></returns>
    public static Vector2 GetRandomCircleInsideRadiusPos(float dis, Vector2 center)
    {
        // Random.Range with int arguments excludes the upper bound, so the angle is a whole degree
        // from 0 to 359. The point always sits exactly dis from center, on the circle's edge.
        Vector2 dir = Angle2dir(UnityEngine.Random.Range(0, 360));
        return center + (dir * dis);
    }

    public static Vector2 GetRandomCircleRangePos(float dis, Vector2 center = default)
    {
        // insideUnitCircle picks a point anywhere in the unit disk, so the result lies up to dis
        // from center rather than only on the edge.
        return center + (UnityEngine.Random.insideUnitCircle * dis);
    }

    /// <summary>
    /// 取得隨機的方向
    /// </summary>
    /// <returns></returns>
    public static Vector2 GetRandomDir()
    {
        // The direction uses whole-degree angles 0..359, as in GetRandomCircleInsideRadiusPos.
        return Angle2dir(UnityEngine.Random.Range(0, 360)).normalized;
    }

    /// <summary>
    /// 將2DV3取得絕對值
    /// </summary>
    /// <param name="vector"></param>
    /// <returns></returns>
    public static Vector2 Abs(Vector2 vector)
    {
        return new Vector2(Mathf.Abs(vector.x), Mathf.Abs(vector.y));
    }

    public static string PickStringInArray(string[] sArray)
    {
        // Ordering by fresh Guids shuffles a copy of the array, and the first entry of that copy
        // is the random pick. The input array is not reordered, and an empty array throws on [0].
        return sArray.OrderBy(item => Guid.NewGuid()).ToArray()[0];
    }

    public static Vector2 PickVector2DInArray(Vector2[] sArray)
    {
        // Uses the same Guid shuffle as PickStringInArray, applied to Vector2 values.
        return sArray.OrderBy(item => Guid.NewGuid()).ToArray()[0];
    }

    /// <summary>
    /// 做出目標在網格上的位置與某向量算出夾角度，並在回去層級幫助外面閃躲
    /// </summary>
    /// <param name="segmentStart"></param>
    /// <param name="segmentEnd"></param>
    /// <param name="point"></param>
    /// <returns></returns>
    public static Vector2 ClosestPointOnLineSegment(Vector2 segmentStart, Vector2 segmentEnd, Vector2 point)
    {
        Vector2 headingTowardsPoint = point - segmentStart;
        Vector2 directionOfSegment = segmentEnd - segmentStart;

        // Projects point onto the segment as a fraction t of its length. For example, start (0,0),
        // end (10,0) and point (4,3) give dot 40 / 100 = 0.4, so the result is (4,0).
        float closestPointScalar = Vector3.Dot(headingTowardsPoint, directionOfSegment) / directionOfSegment.sqrMagnitude;
        // Clamping keeps the answer on the segment: point (-5,2) gives t = -0.5, clamped to 0, so
        // segmentStart is returned.
        closestPointScalar = Mathf.Clamp01(closestPointScalar);

        return segmentStart + closestPointScalar * directionOfSegment;
    }

    /// <summary>
    /// Single-slot buffer shared by every CheckTargetLineColl call, so only the first hit is kept
    /// and no array is allocated per cast.
    /// </summary>
    static RaycastHit2D[] results = new RaycastHit2D[1];
    /// <summary>
    /// 物件是否有碰撞，沒有碰撞就回傳true
    /// </summary>
    /// <param name="layerMask"></param>
    /// <param name="startPos"></param>
    /// <param name="endPos"></param>
    /// <returns></returns>
    public static bool CheckTargetLineColl(int layerMask, Vector2 startPos, Vector2 endPos)
    {
        Vector2 target = endPos - startPos;
        target.Normalize();
        float range = Vector2.Distance(startPos, endPos);

        // Casts only from startPos to the midpoint toward endPos (range * 0.5); true means a
        // collider on layerMask was hit in that first half.
        if (Physics2D.LinecastNonAlloc(startPos, startPos + target * range * 0.5f, results, layerMask) > 0 && results[0].collider)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// 用於將小數改為字串
    /// </summary>
    /// <param name="value"></param>
    /// <param name="isJustLast"></param>
    /// <returns></returns>
    public static string GetFloatString(float value, bool isJustLast = false)
    {
        bool isNeg = false;
        if (value < 0)
        {
            isNeg = true;
        }
        value = Mathf.Abs(value);
        // Truncates rather than rounds to two decimals: -3.456 → 345 → digits 3, 4, 5 → "-3.45".
        // With isJustLast only the two decimal digits are returned and the sign is dropped, giving
        // "45".
        int intValue = (int)(value * 100);
        int sum1 = intValue / 100;
        int sum2 = (intValue / 10) % 10;
        int sum3 = intValue % 10;
        if (isJustLast)
        {
            return string.Format("{0}{1}", sum2, sum3);
        }
        if (isNeg)
        {
            return string.Format("-{0}.{1}{2}", sum1, sum2, sum3);
        }
        else
        {
            return string.Format("{0}.{1}{2}", sum1, sum2, sum3);
        }
    }

    /// <summary>
    /// 用於顯示遊戲時間
    /// </summary>
    /// <param name="value"></param>
    /// <returns></returns>
    public static string GetTimeFomat(float value)
    {
        // Splits seconds into hours, minutes and seconds, each padded to two digits: 3725 → 1 h,
        // 62 % 60 = 2 m, 5 s → "01:02:05". Hours are not wrapped, so 100 hours print as "100".
        int h = (int)(value / (60 * 60));
        int m = (int)(value / 60) % 60;
        int s = (int)(value % 60);
        string showS = "";
        string showM = "";
        string showH = "";
        if (s >= 10)
        {
            showS = s.ToString();
        }
        else
        {
            showS = string.Format("0{0}", s);
        }
        if (m >= 10)
        {
            showM = m.ToString();
        }
        else
        {
            showM = string.Format("0{0}", m);
        }
        if (h >= 10)
        {
            showH = h.ToString();
        }
        else
        {
            showH = string.Format("0{0}", h);
        }
        return showH + ":" + showM + ":" + showS;
    }

    /// <summary>
    /// 尋找最近的陣列，但回傳的資料只回傳Index
    /// </summary>
    /// <param name="posArray"></param>
    /// <param name="sourcePos"></param>
    /// <param name="range"></param>
    /// <returns></returns>
    public static int FindNearestArrayInt(Vector2[] posArray, Vector2 sourcePos, float range = float.PositiveInfinity)
    {
        // Returns 0 both when index 0 is nearest and when nothing qualifies (empty array or
        // everything beyond range). minDis starts at 9999, so points 9999 or farther away are
        // never chosen.
        int returnNum = 0;
        float minDis = 9999;
        for (int i = 0; i < posArray.Length; i++)
        {
            float infoRange = Vector2.Distance(sourcePos, posArray[i]);
            // Entries beyond range are skipped before the distance comparison; with the default
            // infinite range, only the 9999 start limits candidates.
            if (infoRange > range) continue;
            if (infoRange < minDis)
            {
                returnNum = i;
                minDis = infoRange;
            }
        }
        return returnNum;
    }

    /// <summary>
    /// 尋找距離目標最近的，與距離限制內
    /// </summary>
    /// <param name="list"></param>
    /// <param name="sourcePos"></param>
    /// <param name="range"></param>
    /// <returns></returns>
    public static Transform FindNearestInRange(Transform[] list, Vector2 sourcePos, float range = float.PositiveInfinity)
    {
        // Stays null when no transform is within range and closer than 9999.
        Transform returnTarget = null;
        float minDis = 9999;
        for (int i = 0; i < list.Length; i++)
        {
            float infoRange = Vector2.Distance(sourcePos, list[i].position);
            if (infoRange > range) continue;
            if (infoRange < minDis)
            {
                returnTarget = list[i];
                minDis = infoRange;
            }
        }
        return returnTarget;
    }

    public static Vector2 FindNearestVector2InRange(Vector2[] posArray, Vector2 sourcePos, float range = float.PositiveInfinity)
    {
        // Falls back to (0,0) when nothing is within range and closer than 9999.
        Vector2 returnTarget = new Vector2(0, 0);
        float minDis = 9999;
        for (int i = 0; i < posArray.Length; i++)
        {
            float infoRange = Vector2.Distance(sourcePos, posArray[i]);
            if (infoRange > range) continue;
            if (infoRange < minDis)
            {
                returnTarget = posArray[i];
                minDis = infoRange;
            }
        }
        return returnTarget;
    }

    public static Vector2 FindFurthestVector2InRange(Vector2[] posArray, Vector2 sourcePos, float range = float.PositiveInfinity)
    {
        Vector2 returnTarget = new Vector2(0, 0);
        // maxDis starts at 0 and the test is strict, so a point exactly at sourcePos is never
        // picked; with no candidate the result is (0,0).
        float maxDis = 0;
        for (int i = 0; i < posArray.Length; i++)
        {
            float infoRange = Vector2.Distance(sourcePos, posArray[i]);
            if (infoRange > range) continue;
            if (infoRange > maxDis)
            {
                returnTarget = posArray[i];
                maxDis = infoRange;
            }
        }
        return returnTarget;
    }

    /// <summary>
    /// 源點做為，遠離該點且存在該範圍且存在的Vector2資料
    /// </summary>
    /// <param name="posArray"></param>
    /// <param name="sourcePos"></param>
    /// <param name="range"></param>
    /// <returns></returns>
    public static Vector2 FindFarthestVector2InRange(Vector2[] posArray, Vector2 sourcePos, float range)
    {
        // Falls back to sourcePos itself when no point lies within range, and range has no default
        // value.
        Vector2 returnTarget = sourcePos;
        float maxDis = 0;
        for (int i = 0; i < posArray.Length; i++)
        {
            float infoRange = Vector2.Distance(sourcePos, posArray[i]);
            if (infoRange > range) continue;
            if (infoRange > maxDis)
            {
                returnTarget = posArray[i];
                maxDis = infoRange;
            }
        }
        return returnTarget;
    }

    /// <summary>
    /// 計算某點是否在UI上的某區塊
    /// </summary>
    /// <param name="worldPos"></param>
    /// <param name="baseOnCamera"></param>
    /// <param name="rect"></param>
    /// <returns></returns>
    public static bool CheckWorldIsCoverOnUI(Vector2 worldPos, Camera baseOnCamera, Rect rect)
    {
        // rect must be in the same pixel space that WorldToScreenPoint returns. The edges are
        // exclusive, so a point exactly on a border returns false.
        Vector2 screenPos = baseOnCamera.WorldToScreenPoint(worldPos);
        if (screenPos.x > rect.x && screenPos.x < rect.x + rect.width && screenPos.y > rect.y && screenPos.y < rect.y + rect.height)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// 取得螢幕上目前UI的值
    /// </summary>
    /// <param name="transform"></param>
    /// <returns></returns>
    public static Rect RectTransformToScreenSpace(RectTransform transform)
    {
        // Size is the rect scaled by lossyScale, and the origin assumes a centred pivot: position
        // (500,400) with scaled size (200,100) gives a rect starting at (400,350).
        Vector2 size = Vector2.Scale(transform.rect.size, transform.lossyScale);
        return new Rect((Vector2)transform.position - (size * 0.5f), size);
    }

    /// <summary>
    /// 取得螢幕上目前UI的值，以UI的Pivot計算
    /// </summary>
    /// <param name="transform"></param>
    /// <returns></returns>
    public static Rect RectTransformToScreenSpaceAdvance(RectTransform transform)
    {
        Vector2 size = Vector2.Scale(transform.rect.size, transform.lossyScale);
        // Offsets by the actual pivot instead: pivot (0,1) with the same values gives an origin of
        // (500,300).
        return new Rect((Vector2)transform.position - (size * transform.pivot), size);
    }

    /// <summary>
    /// 讀取TXT檔後自動分出Key Value，並存成Array，第一個給Key第二個給Value，其他都直接跳過
    /// </summary>
    /// <param name="textAsset"></param>
    /// <returns></returns>
    public static Dictionary<string, List<string>> LoadTextAsset(TextAsset textAsset)
    {
        StringReader reader = new StringReader(textAsset.text);
        Dictionary<string, List<string>> result = new Dictionary<string, List<string>>();
        int line = 0;
        string textLine;
        // Each line must be exactly key<TAB>value, and values for a repeated key are appended in
        // file order: "a\t1" then "a\t2" → a: [1, 2]. Any other shape, blank lines included, is
        // logged with its 1-based line number and skipped.
        while ((textLine = reader.ReadLine()) != null)
        {
            line++;
            string[] splitResult = textLine.Split('\t');
            if (splitResult.Length == 2)
            {
                string key = splitResult[0];
                string value = splitResult[1];

                if (result.ContainsKey(key))
                {
                    result[key].Add(value);
                }
                else
                {
                    result.Add(key, new List<string>());
                    result[key].Add(value);
                }
            }
            else
            {
                Debug.LogError(string.Format("{0}:規格不符合 {1} 在第{2}行", textAsset.name, textLine, line));
                if (splitResult.Length > 1)
                {
                    Debug.LogError(splitResult[1]);
                }
            }
        }
        return result;
    }

    public static Dictionary<string, List<string>> LoadStringArray(string[] strArray)
    {
        Dictionary<string, List<string>> result = new Dictionary<string, List<string>>();
        // A null array yields an empty dictionary rather than null.
        if (strArray == null)
        {
            return result;
        }
        foreach (string textLine in strArray)
        {
            // The first null entry ends parsing; any lines after it are ignored.
            if (textLine == null) break;
            string[] splitResult = textLine.Split('\t');
            if (splitResult.Length == 2)
            {
                string key = splitResult[0];
                string value = splitResult[1];
                if (result.ContainsKey(key))
                {
                    result[key].Add(value);
                }
                else
                {
                    result.Add(key, new List<string>());
                    result[key].Add(value);
                }
            }
            else
            {
                // Errors are labelled with the array's first line, not the line that failed.
                Debug.LogError(strArray[0] + " string:規格不符合");
                if (splitResult.Length > 1)
                {
                    Debug.LogError(splitResult[1]);
                }
            }
        }
        return result;
    }

    public static Dictionary<string, List<string>> LoadTextAssetLayer(TextAsset textAsset, int layerNum)
    {
        StringReader reader = new StringReader(textAsset.text);
        Dictionary<string, List<string>> result = new Dictionary<string, List<string>>();
        // layerNum is the exact column count a line must have. Below 2 the method returns null,
        // not an empty dictionary.
        if (layerNum < 2)
        {
            Debug.LogError("不可以低於最低階層");
            return null;
        }
        string textLine;
        while ((textLine = reader.ReadLine()) != null)
        {
            string[] splitResult = textLine.Split('\t');
            if (splitResult.Length == layerNum)
            {
                string key = splitResult[0];
                string value = splitResult[1];
                // Columns 1 onward are joined with tabs; a layer count of 2 keeps column 1 alone.
                for (int i = 2; i < layerNum; i++)
                {
                    value = value + "\t" + splitResult[i];
                }
                // This linear key scan has the same outcome as ContainsKey: each matching line
                // adds one joined value to its key's list, e.g. layerNum 3 and "a\tb\tc" → a:
                // ["b\tc"].
                bool isHasKey = false;
                foreach (string item in result.Keys)
                {
                    if (item.Equals(key))
                    {
                        isHasKey = true;
                        break;
                    }
                }
                if (isHasKey)
                {
                    result[key].Add(value);
                }
                else
                {
                    result.Add(key, new List<string>());
                    result[key].Add(value);
                }
            }
            else
            {
                Debug.LogError(textAsset.name + ":規格不符合:" + textLine);
                if (splitResult.Length > 1)
                {
                    Debug.LogError(splitResult[1]);
                }
            }
        }

        return result;
    }

    public static Dictionary<string, string> LoadTextAssetBasic(TextAsset textAsset)
    {
        StringReader reader = new StringReader(textAsset.text);
        Dictionary<string, string> result = new Dictionary<string, string>();
        string textLine;
        while ((textLine = reader.ReadLine()) != null)
        {
            string[] splitResult = textLine.Split('\t');
            if (splitResult.Length == 2)
            {
                string key = splitResult[0];
                string value = splitResult[1];
                // Keys stay unique here: the first value for a key wins, and each later duplicate
                // is logged and dropped.
                bool isHasKey = false;
                foreach (string item in result.Keys)
                {
                    if (item.Equals(key))
                    {
                        isHasKey = true;
                        break;
                    }
                }
                if (isHasKey)
                {
                    Debug.LogError("不應該有重複的Tag:" + key);
                }
                else
                {
                    result.Add(key, value);
                }
            }
            else
            {
                // Only the first column of a malformed line is reported.
                Debug.LogError(textAsset.name + ":規格不符合:" + splitResult[0]);
                if (splitResult.Length > 1)
                {
                    Debug.LogError(splitResult[1]);
                }
            }
        }

        return result;
    }

    /// <summary>
    /// Adds element only when no existing item Equals it, mutating and returning the same list, so
    /// this call never introduces a duplicate.
    /// </summary>
    public static List<T> CheckSameAddInList<T>(T element, List<T> list)
    {
        foreach (var item in list)
        {
            if (item.Equals(element))
            {
                return list;
            }
        }
        list.Add(element);
        return list;
    }

    /// <summary>
    /// 輸入遊戲平面的尺寸大小，回傳一個隨機的位置
    /// </summary>
    /// <param name="rect"></param>
    /// <returns></returns>
    public static Vector2 GetRandomPosInSide(Rect rect, float expandSpace = 0)
    {
        // For a rect at the origin, e.g. (0,0,20,10) with expandSpace 1, x is drawn from 1..19 and
        // y from 1..9; the float overload of Range includes both ends.
        float x = UnityEngine.Random.Range(rect.x + expandSpace, rect.width - expandSpace);
        float y = UnityEngine.Random.Range(rect.y + expandSpace, rect.height - expandSpace);
        return new Vector2(x, y);
    }

    /// <summary>
    /// 讓遊戲物件在自己的圓型範圍內得到隨機位置
    /// </summary>
    /// <param name="radius"></param>
    /// <param name="pos"></param>
    /// <returns></returns>
    public static Vector2 GetRandomPointFromGameObject(float radius, Vector2 pos)
    {
        // Samples the edge of the circle like GetRandomCircleInsideRadiusPos: a whole-degree angle
        // at distance exactly radius.
        Vector2 dir = Angle2dir(UnityEngine.Random.Range(0, 360));
        return pos + (dir * radius);
    }

    /// <summary>
    /// 取得現在動畫是否為...
    /// </summary>
    /// <param name="anim"></param>
    /// <param name="name"></param>
    /// <returns></returns>
    public static bool CheckCurrentAnimName(Animator anim, string name)
    {
        // Only layer 0 of the Animator is checked, matched against the current state.
        if (anim.GetCurrentAnimatorStateInfo(0).IsName(name))
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// 取得在範圍內的最大值點
    /// </summary>
    /// <param name="startPos"></param>
    /// <param name="dir"></param>
    /// <param name="LB"></param>
    /// <param name="RT"></param>
    /// <returns></returns>
    public static Vector2 DirShootLine(Vector2 startPos, Vector2 dir, Vector2 LB, Vector2 RT)
    {
        // Picks the box corner the direction heads toward; a zero component counts as negative and
        // selects the LB side.
        Vector2 targetPos = Vector2.zero;
        if (dir.x > 0)
        {
            targetPos = new Vector2(RT.x, targetPos.y);
        }
        else
        {
            targetPos = new Vector2(LB.x, targetPos.y);
        }
        if (dir.y > 0)
        {
            targetPos = new Vector2(targetPos.x, RT.y);
        }
        else
        {
            targetPos = new Vector2(targetPos.x, LB.y);
        }

        float range = 1;
        float factor = 0;
        Vector2 output = Vector2.zero;
        // First tries the vertical edge x = targetPos.x; a point inside the box widened by range
        // (1 unit) on each side is returned. Example: LB (0,0), RT (10,10), start (5,5), dir
        // (0.2,1) gives factor 25 and point (10,30), which is outside.
        factor = (targetPos.x - startPos.x) / dir.x;
        output = new Vector2(startPos.x + dir.x * factor, startPos.y + dir.y * factor);
        if (output.x > LB.x - range && output.x < RT.x + range && output.y > LB.y - range && output.y < RT.y + range)
        {
            return output;
        }
        else
        {
            Debug.Log("超過範圍:" + output);
            // Otherwise the line is intersected with the horizontal edge y = targetPos.y; for the
            // example above, factor 5 gives (6,10).
            factor = (targetPos.y - startPos.y) / dir.y;
            output = new Vector2(startPos.x + dir.x * factor, startPos.y + dir.y * factor);
            return output;
        }
    }

    /// <summary>
    /// 輸入場景的左下與右上角做出Rect(範圍)，並將輸入座標移至超過Rect邊緣時，貼齊Rect的邊緣
    /// </summary>
    /// <param name="inputPos"></param>
    /// <param name="LB"></param>
    /// <param name="RT"></param>
    /// <returns></returns>
    public static Vector2 FilterCustomOutline(Vector2 inputPos, Vector2 LB, Vector2 RT)
    {
        // Clamps each axis into [LB, RT] independently: (12,-3) with LB (0,0) and RT (10,10) →
        // (10,0).
        float x = inputPos.x;
        float y = inputPos.y;
        if (x > RT.x)
        {
            x = RT.x;
        }
        else if (x < LB.x)
        {
            x = LB.x;
        }
        if (y > RT.y)
        {
            y = RT.y;
        }
        else if (y < LB.y)
        {
            y = LB.y;
        }
        return new Vector2(x, y);
    }

    public static float LinearToDecibel(float linear)
    {
        // Uses 20·log10 of an amplitude ratio: 1 → 0 dB, 0.5 → about -6.02 dB. Zero would give
        // negative infinity, so it is pinned to -144 dB instead.
        float dB;
        if (linear != 0)
            dB = 20.0f * Mathf.Log10(linear);
        else
            dB = -144.0f;
        return dB;
    }

    public static float DecibelToLinear(float dB)
    {
        // Inverse of LinearToDecibel: -6.02 dB → about 0.5, and -144 dB → about 6.3e-8, not
        // exactly 0.
        float linear = Mathf.Pow(10.0f, dB / 20.0f);
        return linear;
    }

    /// <summary>
    /// Ignore Avoid Parentheses内的所有符號
    /// </summary>
    /// <param name="content"></param>
    /// <param name="c"></param>
    /// <returns></returns>
    public static int[] SearchCharEveryPositionInLine(string content, char c, bool isIgnoreParentheses = false)
    {
        // The scan starts at position 0, which is handled like a match whatever character it
        // holds. Each pass then jumps with IndexOf to the next c, and -1 ends the loop.
        List<int> result = new List<int>();
        int index = 0;
        bool isParentheses = false;
        while (index >= 0)
        {
            // With isIgnoreParentheses, a '(' right after the current position turns recording
            // off. It turns back on at a later position whose previous character is ')', and that
            // position itself is not recorded.
            if (isIgnoreParentheses)
            {
                if (index + 1 < content.Length)
                {
                    if (content[index + 1] == '(')
                    {
                        isParentheses = true;
                    }
                }
                if (isParentheses)
                {
                    if (content[index - 1] == ')')
                    {
                        isParentheses = false;
                    }
                }
                else
                {
                    result.Add(index);
                }
            }
            else
            {
                result.Add(index);
            }

            index = content.IndexOf(c, index + 1);
        }
        return result.ToArray();
    }

    /// <summary>
    /// 設定子彈方向的生成模式
    /// </summary>
    /// <param name="mode"></param>
    /// <param name="dir"></param>
    /// <param name="bornAngle"></param>
    /// <param name="isFaceRight"></param>
    /// <param name="isOnFire"></param>
    public static void SetBulletDir(FreezeHorizonMode mode, out Vector2 dir, float bornAngle, bool isFaceRight, bool isOnFire = false)
    {
        // dir is always assigned: free-angle modes follow bornAngle, horizontal modes ignore it,
        // and unlisted modes give Vector2.zero.
        switch (mode)
        {
            case FreezeHorizonMode.FreeAngle_FreeAngle:
            case FreezeHorizonMode.Horizon_FreeAngle:
            case FreezeHorizonMode.Horizon_FreezeButFreeAngle:
            case FreezeHorizonMode.Horizon_FreeAngleNoFlip:
            case FreezeHorizonMode.FreeAngle_FreeAngleNoCenter:
                dir = Angle2dir(bornAngle);
                break;
            case FreezeHorizonMode.FreeAngle_Horzion:
                // For FreeAngle_Horzion the horizontal override applies only while firing;
                // otherwise bornAngle is used.
                if (isOnFire == true)
                {
                    if (isFaceRight)
                    {
                        dir = Angle2dir(180);
                    }
                    else
                    {
                        dir = Angle2dir(0);
                    }
                }
                else
                {
                    dir = Angle2dir(bornAngle);
                }
                break;
            case FreezeHorizonMode.Horizon_Horizon:
                // Facing right yields angle 180, pointing toward -x; facing left yields 0, toward
                // +x.
                if (isFaceRight)
                {
                    dir = Angle2dir(180);
                }
                else
                {
                    dir = Angle2dir(0);
                }
                break;
            default:
                dir = Vector2.zero;
                break;
        }
    }

    public static int GetRandomID()
    {
        // Cycles 1, 2, … 1000, then 0, 1, …; because the counter is static, IDs are shared by all
        // callers and repeat every 1001 calls.
        randomID++;
        if (randomID > 1000)
        {
            randomID = 0;
        }

        return randomID;
    }

    public static string GetNowTime()
    {
        // Formats local time as 24-hour hours and minutes, then seconds and the current culture's
        // AM/PM designator.
        return System.DateTime.Now.ToString("HH:mm ss tt");
    }

    /// <summary>
    /// 裁減字數成陣列
    /// </summary>
    /// <param name="str"></param>
    /// <param name="len"></param>
    /// <param name="extraFirstLine"></param>
    /// <returns></returns>
    public static string[] CutStr(string str, int len, int extraFirstLine = 0)
    {
        List<string> result = new List<string>();
        int start = 0;
        int end = 0;
        int strLen = str.Length;
        string myStr = "";
        // extraFirstLine shortens only the first chunk to len - extraFirstLine; every later chunk
        // has len characters. "abcdefgh" with len 3 and extra 1 gives "ab", "cde", "fgh", "": text
        // that ends exactly on a chunk boundary leaves a trailing empty string.
        if (extraFirstLine != 0)
        {
            end = start;
            start += len - extraFirstLine;
            if (start > strLen)
            {
                myStr = str.Substring(end);
                result.Add(myStr);
                return result.ToArray();
            }
            else
            {
                myStr = str.Substring(end, len - extraFirstLine);
                result.Add(myStr);
            }
        }
        while (true)
        {
            end = start;
            start += len;

            // Once start passes the end, the remaining tail, possibly empty, becomes the final
            // chunk.
            if (start > strLen)
            {
                myStr = str.Substring(end);
                result.Add(myStr);
                break;
            }
            else
            {
                myStr = str.Substring(end, len);
                result.Add(myStr);
            }
        }
        return result.ToArray();
    }

}
