/*
 * Holds the game's lookup data as one ADO.NET DataSet deserialized from an asset bundle and
 * answers queries by integer code. A code's first two decimal digits name its table, so 830110004
 * is looked up in table "83". Rows are found by primary key or, failing that, by a filter on the
 * "code" column. Found rows go into a per-code dictionary and a one-entry last-row cache, and
 * RefreshData must clear both whenever the DataSet is replaced. LoadDataTables has to run first,
 * because most lookups return null, false or an empty list while nothing is loaded.
 */
#region

using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using System.Text;
using UnityEngine;

#endregion

namespace OBTARIX
{
    /// <summary>
    /// Data table.
    /// </summary>
    public class DataTable : SingletonGameObjectBase<DataTable>
    {
        /// <summary>
        /// Stays null until LoadDataTable succeeds; IsLoadedData and the null checks in the lookups
        /// depend on this.
        /// </summary>
        private DataSet dataSet;

        /// <summary>
        /// Maps a full code to its DataRow. Entries are added once and never replaced, so
        /// SetCacheRow and GetRow check ContainsKey before Add to avoid a duplicate-key exception.
        /// </summary>
        protected Dictionary<int, DataRow> cachedTableDataRows;
        /// <summary>
        /// -1 can never match a real lookup, because GetRow returns before this comparison for any
        /// code under 100000000.
        /// </summary>
        private int previousDataRowUniqueCode = -1;
        private DataRow previousDataRow;

        /// <summary>
        /// A reused buffer for the select filter text, emptied by setting Length to 0 before each
        /// use.
        /// </summary>
        private StringBuilder stringBuilder;

        private DataTable()
        {
            cachedTableDataRows = new Dictionary<int, DataRow>();
            stringBuilder = new StringBuilder();
        }
        
        #region Read DataTable
        /// <summary>
        /// 로드 여부
        /// </summary>
        public bool IsLoadedData
        {
            get
            {
                return (dataSet == null) ? false : true;
            }
        }
        
        public void LoadDataTables(Action afterEvent)
        {
            LoadDataTable(afterEvent);
        }

        private void LoadDataTable(Action afterEvent)
        {
            // Loads only once; later calls skip straight to afterEvent, so afterEvent runs whether
            // the data was just loaded or already present.
            if (dataSet == null)
            {                
                SingletonGameObjectBase<NativeManager>.Instance.ShowProgressDialog("数据加载中");
                SingletonGameObjectBase<AssetBundleManager>.Instance.LoadDataTable();

                /// 로드
                var txtAsset = SingletonGameObjectBase<AssetBundleManager>.Instance.GetDataTable() as TextAsset;
                // The text asset's raw bytes are a BinaryFormatter stream of a DataSet, and the
                // bundle is unloaded only after deserialization has built the set.
                var fs = new MemoryStream(txtAsset.bytes);
                var bf = new BinaryFormatter();
                dataSet = (DataSet)bf.Deserialize(fs);
                /// 언로드
                SingletonGameObjectBase<AssetBundleManager>.Instance.UnloadDataTable();


                SingletonGameObjectBase<NativeManager>.Instance.CloseProgressDialog();
            }
            
            if (afterEvent != null)
            {
                afterEvent();
            }
        }

        private void UnloadTable(string resourceTableName)
        {

        }
    
        public void UnloadTables()
        {
            foreach (string tableList in SingletonBase<DataTablePathInfo>.Instance.TableList)
            {
                 UnloadTable(tableList);
            }
        }

        /// <summary>
        /// 해당 UIN에 대한 데이터가 있는지 확인
        /// </summary>
        /// <param name="uniqueCode">
        /// 유아이엔
        /// </param>
        public bool HasRow(int uniqueCode)
        {
            // The table name is the first two characters of the decimal code, so 830110004 gives
            // "83"; codes 0 to 9 have only one character, and Substring throws for them.
            string tableName = uniqueCode.ToString().Substring(0, 2);

            return HasRow(tableName);
        }

        public bool HasRow(string tableName)
        {
            // This overload does not check dataSet for null, so it must only be called after
            // LoadDataTables.
            return dataSet.Tables.Contains(tableName);
        }

        public bool HasCode(int uniqueCode)
        {
            if (dataSet != null)
            {
                // Existence is decided by a full GetRow, so this check also fills both row caches.
                DataRow row = GetRow(uniqueCode);

                return (row == null) ? false : true;
            }
            
            return false;
        }

        public bool HasData(int uniqueCode, string columnName)
        {
            if (dataSet != null && string.IsNullOrEmpty(columnName) == false)
            {
                DataRow row = GetRow(uniqueCode);

                // True only when the row exists and its table has the column; the stored value may
                // still be DBNull.
                return (row != null && row.Table.Columns.Contains(columnName) == true) ? true : false;
            }
            
            return false;
        }

        public void SetCacheRow(int uniqueCode)
        {
            if (uniqueCode < 100000000)
            {
                return;/// 쿼리 아이디 이므로 리턴 
            }

            if (dataSet != null)
            {
                // Mirrors GetRow's search to warm the dictionary ahead of time, but leaves the
                // one-entry last-row cache unchanged.
                if (cachedTableDataRows.ContainsKey(uniqueCode) == false)
                {
                    string tableName = uniqueCode.ToString().Substring(0, 2);
                    System.Data.DataTable dataTable = dataSet.Tables[tableName];
                    DataRow foundRow = dataTable.Rows.Find(uniqueCode);

                    if (foundRow != null)
                    {
                        ///
                        /// Find로 바로 찾아오는 경우는 PK 컬럼으로 찾아왔을 경우만 가능
                        /// 성장같은 테이블은 PK 컬럼이 아니므로
                        /// Select 방식을 사용해 줘함
                        /// 실행 속도는 느림
                        cachedTableDataRows.Add(uniqueCode, foundRow);
                    }
                    else
                    {
                        stringBuilder.Length = 0;
                        stringBuilder.AppendFormat("code = {0}", uniqueCode);
                        DataRow[] dataRows = dataTable.Select(stringBuilder.ToString());
                    
                        // Only the first of several matching rows is cached, so later lookups for
                        // this code always return that one.
                        if(dataRows.Length > 0)
                        {
                            cachedTableDataRows.Add(uniqueCode, dataRows[0]);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// uniqueCode를 이용해서 별도 처리 없이 dataRow를 뽑아온다
        /// </summary>        
        public DataRow GetRow(int uniqueCode)
        {
            if (uniqueCode < 100000000)
            {
                return null; /// 쿼리 아이디 이므로 리턴 
            }

            if (dataSet != null)
            {
                // GetData reaches GetRow twice per call, once through HasCode and once directly,
                // so the second lookup is always served from one of the caches.
                if (uniqueCode == previousDataRowUniqueCode)
                {
                    return previousDataRow;
                }
                else
                {
                    // A dictionary hit does not update the one-entry cache, which keeps the last
                    // row that was actually searched for.
                    if (cachedTableDataRows.ContainsKey(uniqueCode) == true)
                    {
                        return cachedTableDataRows[uniqueCode];
                    }

                    string tableName = uniqueCode.ToString().Substring(0, 2);
                    System.Data.DataTable dataTable = dataSet.Tables[tableName];

                    // A code whose two-digit prefix names no table returns null, which HasCode
                    // reports as false.
                    if (dataTable == null)
                    {
                        return null;
                    }

                    DataRow foundRow = dataTable.Rows.Find(uniqueCode);

                    if (foundRow != null)
                    {
                        ///
                        /// Find로 바로 찾아오는 경우는 PK 컬럼으로 찾아왔을 경우만 가능
                        /// 성장같은 테이블은 PK 컬럼이 아니므로
                        /// Select 방식을 사용해 줘함
                        /// 실행 속도는 느림
                        cachedTableDataRows.Add(uniqueCode, foundRow);

                        previousDataRowUniqueCode = uniqueCode;
                        previousDataRow = foundRow;

                        return previousDataRow;
                    }
                    else
                    {
                        stringBuilder.Length = 0;
                        stringBuilder.AppendFormat("code = {0}", uniqueCode);
                        DataRow[] dataRows = dataTable.Select(stringBuilder.ToString());

                        // A code found by neither search is not cached, so every repeated lookup
                        // for it runs Find and the slower Select again.
                        if (dataRows.Length > 0)
                        {
                            cachedTableDataRows.Add(uniqueCode, dataRows[0]);

                            previousDataRowUniqueCode = uniqueCode;
                            previousDataRow = dataRows[0];

                            return previousDataRow;
                        }
                    }
                }
            }

            return null;
        }

        public DataRowCollection GetRows(int uniqueCode)
        {
            if (dataSet != null)
            {
                string tableName = uniqueCode.ToString().Substring(0, 2);

                // Returns every row of the table named by the code's first two digits, not only
                // the rows matching the code; the prefix must name an existing table, because
                // Tables[name] yields null otherwise.
                DataRowCollection dataRows = dataSet.Tables[tableName].Rows;

                return dataRows;
            }
            
            return null;
        }

        /// <summary>
        /// tableCode에 해당하는 모든 code를 리턴한다. 예: Reward 테이블의 code
        /// </summary>
        /// <returns>the codes.</returns>
        /// <param name="tableCode">Tableの形式コード.</param>
        public List<int> GetCodes(int tableCode)
        {
            var codes = new List<int>();

            if (dataSet != null)
            {
                // Unlike GetRow, the full tableCode string is used as the table name, with no
                // trimming to two digits.
                string tableName = tableCode.ToString();
                string columnName = "code";

                if (HasRow(tableName))
                {
                    var dataTable = dataSet.Tables[tableName];

                    // A table without a "code" column yields an empty list with no log, and a
                    // missing table logs an error and also yields an empty list; each code is
                    // unboxed as int, so the column must hold Int32.
                    if (dataTable != null && dataTable.Columns.Contains(columnName))
                    {
                        IEnumerator dataRowEnumerator = dataTable.Rows.GetEnumerator();

                        while (dataRowEnumerator.MoveNext())
                        {
                            var dataRow = (DataRow)dataRowEnumerator.Current;

                            codes.Add((int)dataRow[columnName]);
                        }
                    }
                }
                else
                {
                    Debug.LogError(GetType().Name + " GetCodes() : table name doesn't exist " + tableName);
                }
            }

            return codes;
        }

        /// <summary>
        /// tableCode에 해당하는 모든 code를 리턴한다. 예: tablecode == 15002 이면 
        /// subtype 으로 조건으로 자른것만 반환합니다.
        /// </summary>
        /// <returns>the codes.</returns>
        /// <param name="tableCode">Tableの形式コード.</param>
        public List<int> GetCodes(int tableCode, int subType)
        {
            var codes = new List<int>();

            if (dataSet != null)
            {
                string tableName = tableCode.ToString();
                string columnName = "code";

                if (HasRow(tableName))
                {
                    var dataTable = dataSet.Tables[tableName];

                    if (dataTable != null && dataTable.Columns.Contains(columnName))
                    {
                        IEnumerator dataRowEnumerator = dataTable.Rows.GetEnumerator();

                        while (dataRowEnumerator.MoveNext())
                        {
                            var dataRow = (DataRow)dataRowEnumerator.Current;
                            int currentDataTableCode = (int)dataRow[columnName];
                            // The code is scaled by 0.0001 and rounded to the nearest integer,
                            // then tableCode*1000 is subtracted. With tableCode 83, code 830110004
                            // gives 83011 - 83000 = 11, so it is kept for subType 11. Because of
                            // float math and rounding, low four digits near 5000 or above can
                            // raise the result by one.
                            int result = Convert.ToInt32(currentDataTableCode * 0.0001f) - (tableCode * 1000);

                            if (result == subType)
                            {
                                codes.Add(currentDataTableCode);
                            }
                        }
                    }
                }
                else
                {
                    Debug.LogError(GetType().Name + " GetCodes() : table name doesn't exist " + tableName);
                }
            }

            return codes;
        }

        /// <summary>
        /// 아이템 전용... 
        /// </summary>
        /// <returns>The item codes.</returns>
        /// <param name="tableCode">Table code.</param>
        /// <param name="needClassCode">캐릭터 클래스 계열</param>
        /// <param name="needLevel">Need level.</param>
        /// <param name="itemGrade">아이템 등급</param>
        /// <param name="useGem">Use gem. 보석 사용</param>
        /// <param name="totalRate">out Total percent. 합계 퍼센트</param>
        public List<int> GetItemCodes(int tableCode, int needClassCode, int needLevel, int itemGrade, bool useGem, ref int totalRate)
        {
            var codes = new List<int>();

            if (dataSet != null)
            {
                string tableName = tableCode.ToString();
                string columnName = "code";
                string classCodeColName = "need_cha_class_code"; // 장착 캐릭터 계열N차코드
                string needLevelColName = "need_cha_level";  // 필요 레벨

                if (HasRow(tableName))
                {
                    var dataTable = dataSet.Tables[tableName];

                    if (dataTable != null && dataTable.Columns.Contains(columnName))
                    {
                        IEnumerator dataRowEnumerator = dataTable.Rows.GetEnumerator();

                        while (dataRowEnumerator.MoveNext())
                        {
                            var dataRow = (DataRow)dataRowEnumerator.Current;
                            int currentDataTableCode = (int)dataRow[columnName];
                            // Both filter columns are unboxed as int, so the table must have Int32
                            // need_cha_class_code and need_cha_level columns, even though only
                            // "code" is checked above.
                            int currentClassCodeData = (int)dataRow[classCodeColName];
                            int currentNeedLevelData = (int)dataRow[needLevelColName];

                            //아이템 계열 또는 아이템 레벨(보석이라면 보석)
                            if (currentClassCodeData == needClassCode
                                || (currentClassCodeData == 0 && needLevel >= currentNeedLevelData))
                            {
                                // A row is kept when its class code equals needClassCode, or when
                                // its class code is 0 and needLevel reaches its need level; for
                                // example needLevel 30 keeps a class-0 row needing 25 but not one
                                // needing 35. totalRate becomes 50 once any row matches and keeps
                                // the caller's value otherwise.
                                codes.Add(currentDataTableCode);

                                totalRate = 50;
                            }
                        }
                    }
                }
                else
                {
                    Debug.LogError(GetType().Name + " GetCodes() : table name doesn't exist " + tableName);
                }
            }

            return codes;
        }

        /// <summary>
        /// 결과를 object으로 return 함으로 필요할 시 반환해서 사용해 주세요
        /// </summary>
        /// <returns>
        /// The data.
        /// </returns>
        /// <param name='uniqueCode'>
        /// Unique code.
        /// </param>
        /// <param name='columnName'>
        /// Column name.
        /// </param>
        public object GetData(int uniqueCode, string columnName)
        {
            // A missing code is treated as fatal outside Test play, because the popup's OK action
            // is Application.Quit; in every play type the method returns null.
            if (HasCode(uniqueCode) == false)
            {
                if (GameInfo.Instance._GamePlayType != GamePlayType.Test)
                {
                    // lock을 걸고 무한 대기
                    WWW.Instance.GetLock();
            
                    var popupArgs = new SystemPopupInfo(920801016, /// 개발용 팝업
                                                Application.Quit,
                                                UISystemPopUp.ButtonTextCode.OK);
                    
                    UISystemPopUp.Show(popupArgs, false);
                }

                return null;
            }
        
        
            if (dataSet != null)
            {
                DataRow dataRow = GetRow(uniqueCode);

                if (dataRow != null)
                {
                    // An existing row without the column returns null with no log, the same value
                    // as a missing code, so callers cannot tell the two apart.
                    if (dataRow.Table.Columns.Contains(columnName) == true)
                    {
                        // The result is the boxed column value, so callers must cast to the
                        // column's stored type, for example (int) for Int32 or (float) for Single.
                        return dataRow[columnName];
                    }
                    else
                    {
                        return null;                    
                    }
                }
                else
                {
                    Debug.LogError(GetType().Name + " GetData() : table code doesn't exist " + uniqueCode);
                
                    return null;
                }
            }
            else
            {
                Debug.LogError(GetType().Name + " GetData() : dataset could not be loaded " + uniqueCode);
            
                return null;
            }
        }

        public void RefreshData()
        {
            if (dataSet != null)
            {
                // Logs the CheckChagneData result at error level before the set is replaced.
                Debug.LogError("CheckChagneData() : " + CheckChagneData().ToString());
                // The set is replaced by a Copy and the old one is Reset. Both caches must be
                // cleared because their DataRow objects belong to the old set, which Reset has now
                // emptied.
                var newDataSet = dataSet.Copy();
                dataSet.Reset();
                dataSet = newDataSet;
                cachedTableDataRows.Clear();
                previousDataRowUniqueCode = -1;
                previousDataRow = null;
            }
        }

        public bool CheckChagneData()
        {
            if (dataSet != null)
            {
                // Returns false as soon as any row is Modified. Otherwise it returns true only if
                // the set still has other pending changes, such as added or deleted rows, and with
                // no changes at all it also returns false.
                var dataSetChanges = dataSet.GetChanges(DataRowState.Modified);

                if (dataSetChanges != null)
                {
                    Debug.LogError("changes : " + dataSetChanges.Tables.Count.ToString());
                    return false;
                }
                
                return dataSet.HasChanges();
            }
            
            return false;
        }
        #endregion
    }
}
