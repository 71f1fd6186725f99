/*
 * Parses an eight-element raid monster array into typed properties. The constructor runs
 * SetRaidMonsterInfo, which handles each slot by index: it parses values with TryParse, looks up
 * the monster code in a data table, converts the open and close times to UTC, and records the
 * arrival time. A parse failure clears _IsValid but parsing continues, so later fields are still
 * filled.
 */
using System;
using System.Collections;
using System.Globalization;
using UnityEngine;

public class RaidMonsterInfo {

    public bool _IsValid;

    public RaidMonsterInfo(ArrayList arrayRaid) {
        SetRaidMonsterInfo(arrayRaid);
    }

    public int _MonsterSeq { get; private set; }
    public int _RaidMonsterCode { get; private set; }
    public float _StartTime { get; private set; }
    public float _RecordTime { get; private set; }
    public float _EndTime { get; private set; }
    public DateTime _OpenTime { get; private set; }
    public DateTime _CloseTime { get; private set; }
    public int _EndState { get; private set; }
    public double _HpPercent { get; private set; }
    public int _MonsterCode { get; protected set; }

    public void SetRaidMonsterInfo(ArrayList arrayRaid) {
        // Validity starts true on every call and only failures turn it off; a failed field keeps
        // whatever value an earlier call left in it.
        _IsValid = true;
        if (null != arrayRaid && arrayRaid.Count == 8) {
            // Open and close times use the ko-KR culture's date formats, while the numeric fields
            // parse with the current culture.
            IFormatProvider frm = new CultureInfo("ko-KR");
            int length = arrayRaid.Count;
            // Slots are handled strictly in order 0 through 7; the order matters because slot 1's
            // lookup reads _IsValid, which slot 0 may already have cleared.
            for (int i = 0; i < length; i++) {
                switch (i) {
                    case 0:
                        int seq;
                        if (Int32.TryParse(arrayRaid[i].ToString(), out seq)) {
                            _MonsterSeq = seq;
                        } else {
                            _IsValid = false;
                        }
                        break;
                    case 1:
                        int code;
                        if (Int32.TryParse(arrayRaid[i].ToString(), out code)) {
                            _RaidMonsterCode = code;
                        } else {
                            _IsValid = false;
                        }

                        // e.g. if slot 0 held "x", even a parseable raid code here yields
                        // _MonsterCode 0; the code must also exist in the table.
                        if (_IsValid && SingletonGameObjectBase<OBTARIX.DataTable>.Instance.HasCode(_RaidMonsterCode)) {
                            _MonsterCode = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_RaidMonsterCode, "monster_code");
                        } else {
                            _MonsterCode = 0;
                        }
                        break;
                    case 2:
                        DateTime openTime;
                        if (DateTime.TryParse(arrayRaid[i].ToString(), frm, DateTimeStyles.None, out openTime)) {
                            // ConvertTimeToUtc treats a parsed time of unspecified kind as local
                            // to this device, so the UTC result depends on the device time zone.
                            _OpenTime = TimeZoneInfo.ConvertTimeToUtc(openTime);
                        } else {
                            _IsValid = false;
                        }
                        break;
                    case 3:
                        DateTime closeTime;
                        if (DateTime.TryParse(arrayRaid[i].ToString(), frm, DateTimeStyles.None, out closeTime)) {
                            _CloseTime = TimeZoneInfo.ConvertTimeToUtc(closeTime);
                        } else {
                            _IsValid = false;
                        }
                        break;
                    case 4:
                        double parsingHpPrecent;
                        if (Double.TryParse(arrayRaid[i].ToString(), out parsingHpPrecent)) {
                            _HpPercent = parsingHpPrecent;
                        } else {
                            _IsValid = false;
                        }
                        break;
                    case 5:
                        int endState;
                        if (Int32.TryParse(arrayRaid[i].ToString(), out endState)) {
                            _EndState = endState;
                        } else {
                            _IsValid = false;
                        }
                        break;
                    case 6:
                        float startTime;
                        if (float.TryParse(arrayRaid[i].ToString(), out startTime)) {
                            _StartTime = startTime;
                        } else {
                            _IsValid = false;
                        }
                        break;
                    case 7:
                        float endTime;
                        if (float.TryParse(arrayRaid[i].ToString(), out endTime)) {
                            _EndTime = endTime;
                        } else {
                            _IsValid = false;
                        }
                        break;
                }
            }
            // Stamped only for a correct-length array, in seconds since the app started.
            _RecordTime = Time.realtimeSinceStartup;
        } else {
            // A null or wrongly sized array marks the record invalid and changes no other field.
            _IsValid = false;
        }
    }
}
