/*
 * Spawns boss attacks, computes aim points and directions around the player, lays out positions,
 * shuffles arrays and places language-specific word entities. Most firing goes through
 * FireAdvanced, which packs its arguments into a positional string array headed "SetValue" and
 * passes it, with the asset name and position, to MyGame.m.toolLoadMusicLevel.CreateEnity. The
 * asset name "mBomberNone" skips entity creation and fires bullets straight through
 * MyGame.m.fireBehavieManager in FireByNull. The class holds no fields, so all state it reads or
 * changes is on the global MyGame.m object: the player in stand, cameraFollow, resDataBase and the
 * current language.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class BossBehaviesSupport {
    /// <summary>
    /// Builds a nine-string message with no fire-mode or bullet-tag slots, so its layout differs
    /// from the one BomberValueCoverToString builds. The values are positional, and inserting or
    /// reordering one moves every later value into a different slot.
    /// </summary>
    public void FireBase(string entAssetName, Vector2 pos, float angle = 0, int num = 1, float addAngle = 0, float speed = 6f, float lifeTime = 8f, int isDeadByCollided = 0, int isBomberNoRotate = 0, int isBomberFlip = 0) {
        string[] fireMsg = { "SetValue"
            , angle.ToString()
            , num.ToString()
            , addAngle.ToString()
            , speed.ToString()
            , lifeTime.ToString()
            , isDeadByCollided.ToString()
            , isBomberNoRotate.ToString() 
            , isBomberFlip.ToString()
        };

        MyGame.m.toolLoadMusicLevel.CreateEnity(entAssetName, pos, fireMsg);
    }

    /// <summary>
    /// Returns the entity made by CreateEnity, or null when "mBomberNone" routes the call to
    /// FireByNull, so callers must handle null.
    /// </summary>
    public Enity FireAdvanced(string entAssetName, string fireMode, string bulletTagName, Vector2 pos, float angle = 0, int num = 1, float addAngle = 0, float speed = 6f, float lifeTime = 8f, int rotateLogic = 0, int isBomberFlip = 0,float bommberFirstMoveTime = 0,float bommberFirstAngle = 0, float bomberSpeed=1) {
        // "mBomberNone" creates no carrier entity, and the bullets named by bulletTagName are
        // fired directly at pos.
        if (entAssetName== "mBomberNone") {
            FireByNull(entAssetName, fireMode, bulletTagName, pos, angle, num, addAngle, speed, lifeTime, rotateLogic, isBomberFlip, bommberFirstMoveTime, bommberFirstAngle, bomberSpeed);
            return null;
        }
        // entAssetName and pos go to CreateEnity separately, and only the behaviour values travel
        // in the message.
        string[] fireMsg = BomberValueCoverToString(entAssetName, fireMode, bulletTagName, pos, angle, num, addAngle, speed, lifeTime,rotateLogic, isBomberFlip, bommberFirstMoveTime, bommberFirstAngle, bomberSpeed);
        return MyGame.m.toolLoadMusicLevel.CreateEnity(entAssetName, pos,fireMsg);
    }
    
    /// <summary>
    /// Returns 13 strings in this fixed order: "SetValue", fireMode, bulletTagName, angle, num,
    /// addAngle, speed, lifeTime, rotateLogic, isBomberFlip, bommberFirstMoveTime,
    /// bommberFirstAngle, bomberSpeed. entAssetName and pos are accepted but do not appear in the
    /// array, and a null bulletTagName stays null in its slot.
    /// </summary>
    public static string[] BomberValueCoverToString(string entAssetName, string fireMode, string bulletTagName, Vector2 pos, float angle, int num, float addAngle, float speed, float lifeTime, int rotateLogic = 0, int isBomberFlip = 0, float bommberFirstMoveTime = 0, float bommberFirstAngle = 0,float bomberSpeed=1) {
        string[] fireMsg = { "SetValue"
            , fireMode //Advance
            , bulletTagName//""
            , angle.ToString()
            , num.ToString()
            , addAngle.ToString()
            , speed.ToString()
            , lifeTime.ToString()
            , rotateLogic.ToString()
            , isBomberFlip.ToString()
            , bommberFirstMoveTime.ToString()
            , bommberFirstAngle.ToString()//發射出去時趨勢角度
            , bomberSpeed.ToString()//發射出去時速度
        };
        return fireMsg;
    }

    public static void FireByNull(string entAssetName, string fireMode, string bulletTagName, Vector2 pos, float angle, int num, float addAngle, float speed, float lifeTime, int rotateLogic = 0, int isBomberFlip = 0, float bommberFirstMoveTime = 0, float bommberFirstAngle = 0, float bomberSpeed = 1) {
        
        // Looks up the bullet pattern by tag, and a failed lookup falls through to the error log
        // below, firing nothing.
        FireBehavie fireBehavie = MyGame.m.resDataBase.GetFireBehavie(bulletTagName);
        // rotateLogic is cast straight to the enum, and a number matching none of the cases below
        // reaches default and fires nothing.
        FreezeHorizonMode mode = (FreezeHorizonMode)rotateLogic;

        Vector2 fireDir = Vector2.zero;
        bool isFlip = isBomberFlip == 1 ? true : false;

        // SetBulletDir writes fireDir from the mode, angle and flip flag, and each Fire call then
        // turns that direction back into an angle with dir2DtoAngleZFlip.
        AngleTool.SetBulletDir(mode, out fireDir, angle, isBomberFlip == 1 ? true : false);
        
        if (fireBehavie != null) {
            // The cases differ only in the three booleans passed to Fire. Horizon_Horizon,
            // FreeAngle_Horzion and Horizon_FreezeButFreeAngle pass true first.
            // FreeAngle_FreeAngle and Horizon_FreeAngle pass false first. Horizon_FreeAngleNoFlip
            // also forces the flip argument to false whatever isBomberFlip is.
            // FreeAngle_FreeAngleNoCenter is the only case that passes false last.
            switch (mode) {
                case FreezeHorizonMode.Horizon_Horizon:
                case FreezeHorizonMode.FreeAngle_Horzion:
                    MyGame.m.fireBehavieManager.Fire(fireBehavie, pos, AngleTool.dir2DtoAngleZFlip(fireDir), num, addAngle, speed, lifeTime, true, isFlip, null, true);
                    break;
                case FreezeHorizonMode.FreeAngle_FreeAngle:
                case FreezeHorizonMode.Horizon_FreeAngle:
                    MyGame.m.fireBehavieManager.Fire(fireBehavie, pos, AngleTool.dir2DtoAngleZFlip(fireDir), num, addAngle, speed, lifeTime, false, isFlip, null, true);
                    break;
                case FreezeHorizonMode.Horizon_FreeAngleNoFlip:
                    MyGame.m.fireBehavieManager.Fire(fireBehavie, pos, AngleTool.dir2DtoAngleZFlip(fireDir), num, addAngle, speed, lifeTime, false, false, null, true);
                    break;
                case FreezeHorizonMode.Horizon_FreezeButFreeAngle:
                    MyGame.m.fireBehavieManager.Fire(fireBehavie, pos, AngleTool.dir2DtoAngleZFlip(fireDir), num, addAngle, speed, lifeTime, true, isFlip, null, true);
                    break;
                case FreezeHorizonMode.FreeAngle_FreeAngleNoCenter:
                    MyGame.m.fireBehavieManager.Fire(fireBehavie, pos, AngleTool.dir2DtoAngleZFlip(fireDir), num, addAngle, speed, lifeTime, false, isFlip, null, false);
                    break;
                default:
                    break;
            }
            
        } else {
            Debug.LogError("FAIL:" + bulletTagName);
        }
    }
    // =========================================LocationShootPlayerRelative

    /// <summary>
    /// 瞄準玩家前方的位置
    /// </summary>
    /// <param name="usePersent">片面百分比計算</param>
    public Vector2 AimPlayerPos(float usePersent = 100f, float aimDis = 7f,float outsideExtend=-2.5f) {
        // Random.Range with int bounds yields 0 to 99. With usePersent 100 the roll never exceeds
        // it. With usePersent 30, rolls of 31 to 99 fall back, about 69% of calls.
        int randomRange = UnityEngine.Random.Range(0, 100);

        // The lead point is the player's position plus aimDis along the player's right axis. A
        // player at (2,0) whose right is (1,0) gives (9,0) with aimDis 7, and the z of the Vector3
        // sum is dropped.
        Vector2 returnDis = MyGame.m.stand.transform.position + MyGame.m.stand.transform.right * aimDis;

        //如果玩家在死亡 hp<0 或場景鎖定 就瞄準原本的位置
        if (MyGame.m.stand.GetIsScanMode() || randomRange > usePersent || 
            MyGame.m.cameraFollow.CheckOverLimitOutside(returnDis, outsideExtend) //checkvector3 有做過轉換,因此這裡用Vector2也可以
            ) {
            // In scan mode, on a failed roll, or when the lead point passes the camera limit
            // widened by outsideExtend, the result is the player's current position.
            returnDis = MyGame.m.stand.transform.position;
        }

        return returnDis;
    }

    public float AimPlayerAngle(Vector2 selfPos = default, float usePersent = 100f, float aimDis = 7f) {
        
        // selfPos defaults to (0,0), so a caller that omits it gets the angle from the world
        // origin.
        return AngleTool.dir2DtoAngleZFlip(AimPlayerDir(selfPos, usePersent, aimDis));
    }

    public float AimPosAngle(Vector2 targetPos,Vector2 selfPos, float usePersent = 100f, float aimDis = 7f) {
        
        int randomRange = UnityEngine.Random.Range(0, 100);

        // Aims at the given target rather than at a point ahead of the player, but the fallback
        // below aims at the player's current position, not at targetPos.
        Vector2 setDir = targetPos - selfPos;
        //如果玩家在死亡 hp<0 或場景鎖定 就瞄準原本的位置
        if (MyGame.m.stand.GetIsScanMode() || randomRange > usePersent ||
            MyGame.m.cameraFollow.CheckOverLimitOutside(targetPos) //checkvector3 有做過轉換,因此這裡用Vector2也可以
            ) {
            setDir = (Vector2)MyGame.m.stand.transform.position - selfPos;
        }

        return AngleTool.dir2DtoAngleZFlip(setDir);
    }

    public Vector2 AimPlayerDir(Vector2 selfPos, float usePersent = 100f, float aimDis = 7f) {
        
        // This method falls back when the roll is greater than or equal to usePersent, where the
        // other aim methods use greater than. With usePersent 0 every call here falls back, while
        // elsewhere a roll of 0 would still aim ahead.
        int randomRange = UnityEngine.Random.Range(0, 100);

        Vector2 aimAtPlayerPos = MyGame.m.stand.transform.position + MyGame.m.stand.transform.right * aimDis;

        Vector2 aimAtPlayerDir = aimAtPlayerPos - selfPos;
        //如果玩家在死亡 hp<0 或場景鎖定 就瞄準原本的位置
        if (MyGame.m.stand.GetIsScanMode() || randomRange >= usePersent ||
            MyGame.m.cameraFollow.CheckOverLimitOutside(aimAtPlayerPos) //checkvector3 有做過轉換,因此這裡用Vector2也可以
            ) {
            aimAtPlayerDir = (Vector2)MyGame.m.stand.transform.position - selfPos;
        }

        // Unity's normalized returns the zero vector when the direction is too short, for example
        // when selfPos already equals the target.
        aimAtPlayerDir = aimAtPlayerDir.normalized;

        return aimAtPlayerDir;
    }
    /// <summary>
    /// 可能會往視線外去移動
    /// </summary>
    /// <param name="selfPos"></param>
    /// <param name="usePersent"></param>
    /// <param name="aimDis"></param>
    /// <returns></returns>
    public Vector2 AimPlayerDirCanOutside(Vector2 selfPos, float usePersent = 100f, float aimDis = 7f) {

        int randomRange = UnityEngine.Random.Range(0, 100);

        // Returns the direction to the lead point with none of the scan-mode, roll or camera-limit
        // fallbacks, so the result may point off screen.
        Vector2 aimAtPlayerPos = MyGame.m.stand.transform.position + MyGame.m.stand.transform.right * aimDis;

        Vector2 aimAtPlayerDir = aimAtPlayerPos - selfPos;
        
        aimAtPlayerDir = aimAtPlayerDir.normalized;

        return aimAtPlayerDir;
    }

    /// <summary>
    /// Returns a position, not a direction: the same lead point as AimPlayerPos, checked against
    /// the camera limit without the outsideExtend margin.
    /// </summary>
    public Vector2 AimPlayerHorizon(float usePersent = 100f,float aimDis=7f) {
        int randomRange = UnityEngine.Random.Range(0, 100);

        //這是Y軸
        Vector2 aimAtPlayerPos = MyGame.m.stand.transform.position + MyGame.m.stand.transform.right * aimDis;

        //如果玩家在死亡 hp<0 或場景鎖定 就瞄準原本的位置
        if (MyGame.m.stand.GetIsScanMode()|| randomRange>usePersent ||
            MyGame.m.cameraFollow.CheckOverLimitOutside(aimAtPlayerPos) //checkvector3 有做過轉換,因此這裡用Vector2也可以
            ) {
            aimAtPlayerPos = MyGame.m.stand.transform.position;
        }

        return aimAtPlayerPos;
    }

    /// <summary>
    /// Spreads num points evenly on a circle around centerPos, and each point's z holds its angle
    /// in degrees. num 4 with initAngle 0 gives angles 0, 90, 180 and 270 at distance 2.5. num 0
    /// returns an empty array, since the loop never runs, and a negative num throws when the array
    /// is created.
    /// </summary>
    public Vector3[] GetCirclePostions(Vector2 centerPos, int num, float radis = 2.5f,float initAngle = 0) {
        Vector3[] returnPos = new Vector3[num];
        float offsetAngle = 360f / num;
        
        for (int i = 0; i < returnPos.Length; i++) {

            float mangle = initAngle + offsetAngle * i;
            // The direction is normalized so that radis alone sets the distance from the center.
            returnPos[i] = centerPos + AngleTool.Angle2dir(mangle).normalized * radis;
            returnPos[i] = new Vector3(returnPos[i].x, returnPos[i].y, mangle);
        }
        return returnPos;
    }
    #region 亂數
    /// <summary>
    /// Sorts a copy of the input by a fresh random Guid per element, so the input array is left
    /// unchanged and a new array comes back. A null array throws in AddRange.
    /// </summary>
    public bool[] ShuffleBoolList(bool[] array) {
            List<bool> list = new List<bool>();
            list.AddRange(array);
            var outputs = list.OrderBy(item => Guid.NewGuid());

            return outputs.ToArray(); // return the new order.
        }

        /// <summary>
        /// Same Guid-ordering shuffle as ShuffleBoolList, for ints.
        /// </summary>
        public int[] ShuffleIntList(int[] array) {
            List<int> list = new List<int>();
            list.AddRange(array);
            var outputs = list.OrderBy(item => Guid.NewGuid());

            return outputs.ToArray(); // return the new order.
        }

        /// <summary>
        /// Same shuffle for strings, and null entries are kept and moved like any other.
        /// </summary>
        public string[] ShuffleStringList(string[] array) {
            List<string> list = new List<string>();
            list.AddRange(array);
            var outputs = list.OrderBy(item => Guid.NewGuid());

            return outputs.ToArray(); // return the new order.
        }

        /// <summary>
        /// Same shuffle for Vector2 values.
        /// </summary>
        public Vector2[] ShuffleVector2List(Vector2[] array) {
            List<Vector2> list = new List<Vector2>();
            list.AddRange(array);
            var outputs = list.OrderBy(item => System.Guid.NewGuid());

            return outputs.ToArray(); // return the new order.
        }

        #endregion

        /// <summary>
        /// 回傳之間的位置分成幾份,cutNum表示切成幾塊
        /// </summary>
        /// <param name="startPos"></param>
        /// <param name="endPos"></param>
        /// <param name="cutNum"></param>
        /// <returns></returns>
        public Vector2[] GetLineAvgPos(Vector2 startPos, Vector2 endPos, int cutNum = 5,bool isReverse = false,bool isIgnoreAbsolute = false) {
            // By default the step is dis/cutNum, starting at index 0, so endPos is never included.
            // From (0,0) to (10,0) with cutNum 5 the points are x = 0, 2, 4, 6 and 8.
            List<Vector2> posList = new List<Vector2>();

            float dis = Vector2.Distance(startPos, endPos);

            //cutNum==2 表示會輸出 2個,如果要計算2個安置在中間到最左右 需要除以3
            float offset = dis / cutNum;
            int index = 0;
            // This mode leaves out both ends. The step becomes dis/(cutNum+1) and starts at index
            // 1, so cutNum 2 over a length of 10 gives x ≈ 3.33 and 6.67.
            if (isIgnoreAbsolute) {
                offset = dis / (cutNum+1);
                index = 1;
            }

            Vector2 moveDir = endPos - startPos;
            // When startPos equals endPos, the direction is zero and every returned point equals
            // startPos.
            moveDir = moveDir.normalized;

            //分界線
            float verticalAngle = AngleTool.dir2DtoAngleZFlip(AngleTool.GetVerticalDir(moveDir,isReverse));

            for (int i = 0; i < cutNum;i++) {
                posList.Add(startPos + moveDir * offset*(i+ index));
            }

            return posList.ToArray();
        }

        public int CompareArrayBestNearPos(Vector2[] list, Vector2 comparePos) {
            // Returns the index of the closest point, and ties keep the earlier index. An empty
            // array, or one whose points all lie 9999 or more away, returns 0.
            int index = 0;

            float offset = 9999;
            for (int i = 0; i < list.Length; i++) {
                float distance = Vector2.Distance(comparePos, list[i]);

                if (distance < offset) {
                    index = i;
                    offset = distance;
                }
            }

            return index;
        }



        #region boss mCloseByBoss

        /// <summary>
        /// Places a row of word entities at height 2.5 for the current language. Each is fired as
        /// "Advance" with a null tag, speed 0 and lifetime 5, so they stay where they spawn. The
        /// method returns the one built from the "No_CanKill" asset, cast to Bomber. The result is
        /// null if that entity is not a Bomber or the language matches no case.
        /// </summary>
        public Bomber OnlyForShadowWordEvent() {

            string mWord_B00 = "mWord_B00";
            string mWord_B01 = "mWord_B01";
            string mWord_B02 = "mWord_B02";
            string mWord_A03 = "mWord_No_CanKill";
            string enemy_No_CanKill02 = "mWord_No_CanKill02";

            Bomber returnBomber = null;

            Vector2 offsetInit = new Vector2(0,2.5f);

            // For EN, the words sit at x = -4, 0 and 4 with the killable-marked word in the
            // middle. JP spawns only two words. KR spawns four and returns the
            // "mWord_No_CanKill02" entity instead.
            switch (MyGame.m.language) {
                case Language.CH:
                case Language.CH_Simple:
                    returnBomber = FireAdvanced(mWord_A03, "Advance", null, offsetInit + new Vector2(-4, +0), 0, 1, 0, 0f, 5f, 0, 0, 0f, 0f, 1) as Bomber;

                    FireAdvanced(mWord_B00, "Advance", null, offsetInit + new Vector2(0, +0), 0, 1, 0, 0f, 5f, 0, 0, 0f, 0f, 1);

                    FireAdvanced(mWord_B01, "Advance", null, offsetInit + new Vector2(4, +0), 0, 1, 0, 0f, 5f, 0, 0, 0f, 0f, 1);
                    break;
                case Language.RUS:
                    returnBomber = FireAdvanced(mWord_A03, "Advance", null, offsetInit + new Vector2(-6, +0), 0, 1, 0, 0f, 5f, 0, 0, 0f, 0f, 1) as Bomber;

                    FireAdvanced(mWord_B00, "Advance", null, offsetInit + new Vector2(-1, +0), 0, 1, 0, 0f, 5f, 0, 0, 0f, 0f, 1);

                    FireAdvanced(mWord_B01, "Advance", null, offsetInit + new Vector2(6, +0), 0, 1, 0, 0f, 5f, 0, 0, 0f, 0f, 1);
                    break;
                case Language.KR:

                    FireAdvanced(mWord_B00, "Advance", null, offsetInit + new Vector2(-6, +0), 0, 1, 0, 0f, 5f, 0, 0, 0f, 0f, 1);

                    returnBomber = FireAdvanced(enemy_No_CanKill02, "Advance", null, offsetInit + new Vector2(-2, +0), 0, 1, 0, 0f, 5f, 0, 0, 0f, 0f, 1) as Bomber;

                    FireAdvanced(mWord_B01, "Advance", null, offsetInit + new Vector2(2, +0), 0, 1, 0, 0f, 5f, 0, 0, 0f, 0f, 1);
                    FireAdvanced(mWord_B02, "Advance", null, offsetInit + new Vector2(6, +0), 0, 1, 0, 0f, 5f, 0, 0, 0f, 0f, 1);
                    break;
                case Language.EN:
                    FireAdvanced(mWord_B00, "Advance", null, offsetInit + new Vector2(-4, +0), 0, 1, 0, 0f, 5f, 0, 0, 0f, 0f, 1);

                    returnBomber = FireAdvanced(mWord_A03, "Advance", null, offsetInit + new Vector2(0, +0), 0, 1, 0, 0f, 5f, 0, 0, 0f, 0f, 1) as Bomber;

                    FireAdvanced(mWord_B01, "Advance", null, offsetInit + new Vector2(4, +0), 0, 1, 0, 0f, 5f, 0, 0, 0f, 0f, 1);
                    break;
                case Language.JP:

                    FireAdvanced(mWord_B01, "Advance", null, offsetInit + new Vector2(4, +0), 0, 1, 0, 0f, 5f, 0, 0, 0f, 0f, 1);

                    returnBomber = FireAdvanced(mWord_A03, "Advance", null, offsetInit + new Vector2(-4, +0), 0, 1, 0, 0f, 5f, 0, 0, 0f, 0f, 1) as Bomber;
                    break;
                default:
                    break;
            }

            return returnBomber;
        }

        public string[] OnlyForShadowWordSort() {
            string mWord_A03 = "mWord_No_CanKill";
            // These local names do not match their values: mWord_B00 holds "mWord_A00", and
            // likewise for B01 and B02.
            string mWord_B00 = "mWord_A00";
            string mWord_B01 = "mWord_A01";
            string mWord_B02 = "mWord_A02";

            string[] returnSort = null;

            switch (MyGame.m.language) {
                case Language.CH:
                case Language.CH_Simple:
                    // CH and CH_Simple repeat a four-name cycle, "No_CanKill" then A00, A01 and
                    // A02, four times to fill all 16 slots.
                    returnSort = new string[16] {
                        mWord_A03,
                        mWord_B00,
                        mWord_B01,
                        mWord_B02,
                        mWord_A03,
                        mWord_B00,
                        mWord_B01,
                        mWord_B02,
                        mWord_A03,
                        mWord_B00,
                        mWord_B01,
                        mWord_B02,
                        mWord_A03,
                        mWord_B00,
                        mWord_B01,
                        mWord_B02
                    };
                    break;

                case Language.JP:
                    returnSort = new string[16] {
                        mWord_A03,
                        mWord_B00,
                        mWord_B01,
                        mWord_B02,
                        mWord_A03,
                        mWord_B00,
                        mWord_B01,
                        mWord_B02,
                        mWord_A03,
                        mWord_B00,
                        mWord_B01,
                        mWord_B02,
                        mWord_A03,
                        mWord_B00,
                        mWord_B01,
                        mWord_B02
                    };
                    break;
                case Language.EN:
                    // EN, RUS and KR repeat a three-name cycle, A00 then "No_CanKill" then A01,
                    // which does not divide 16. The last slot is A00 and A02 never appears.
                    returnSort = new string[16] {
                        mWord_B00,
                        mWord_A03,
                        mWord_B01,
                        mWord_B00,
                        mWord_A03,
                        mWord_B01,
                        mWord_B00,
                        mWord_A03,
                        mWord_B01,
                        mWord_B00,
                        mWord_A03,
                        mWord_B01,
                        mWord_B00,
                        mWord_A03,
                        mWord_B01,
                        mWord_B00,
                        
                    };
                    break;
                case Language.RUS:
                    returnSort = new string[16] {
                        mWord_B00,
                        mWord_A03,
                        mWord_B01,
                        mWord_B00,
                        mWord_A03,
                        mWord_B01,
                        mWord_B00,
                        mWord_A03,
                        mWord_B01,
                        mWord_B00,
                        mWord_A03,
                        mWord_B01,
                        mWord_B00,
                        mWord_A03,
                        mWord_B01,
                        mWord_B00,

                    };
                    break;
                case Language.KR:
                    returnSort = new string[16] {
                        mWord_B00,
                        mWord_A03,
                        mWord_B01,
                        mWord_B00,
                        mWord_A03,
                        mWord_B01,
                        mWord_B00,
                        mWord_A03,
                        mWord_B01,
                        mWord_B00,
                        mWord_A03,
                        mWord_B01,
                        mWord_B00,
                        mWord_A03,
                        mWord_B01,
                        mWord_B00,

                    };
                    break;
                default:
                    break;
            }

            // Any language not listed returns null, so callers must check it before indexing.
            return returnSort;
        }
    
    #endregion
}
