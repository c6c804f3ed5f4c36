/*
 * Keeps one SQLite connection in a singleton and stores a user's collected anchors in a single
 * table, where an anchorType number separates common from emotion entries. initDb must run first:
 * it opens the database file and creates the table, and each insert, delete and query afterwards
 * reuses that connection. Each pair of public methods does the same work for one of the two
 * categories, differing only in the enum value written into the SQL.
 */
using System;
using System.Collections.ObjectModel;
using System.Data.SQLite;
using System.Linq;
using tts.Models;

namespace tts.Utils
{
    //数据库操作
    public class SqliteHelperUtil
    {

        // DBAnchors db Anchor表
        public enum DBAnchorType
        {
            /// <summary>
            /// Stored by its numeric value, so common entries are 0 and emotion entries 1 in the
            /// anchorType column.
            /// </summary>
            Anchor_Common,  //普通
            Anchor_Emotion  //情感
        };


        static readonly SqliteHelperUtil instance = new SqliteHelperUtil();
        /// <summary>
        /// An explicit static constructor keeps the type from being marked beforefieldinit, so
        /// instance is created on first use of the class rather than at a moment chosen by the
        /// runtime.
        /// </summary>
        static SqliteHelperUtil()
        {
        }

        /// <summary>
        /// Null until initDb runs; it then stays open and is shared by every command the class
        /// builds.
        /// </summary>
        private SQLiteConnection m_dbConnection = null;

        private SqliteHelperUtil()
        {

        }

        public static SqliteHelperUtil Instance
        {
            get
            {
                return instance;
            }
        }
        /// <summary>
        /// 初始化数据库
        /// </summary>
        /// <returns></returns>
        /// 
        public void initDb()
        {
            connectToDatabase();
            createTable();
        }

        /// <summary>
        /// 连接数据库
        /// </summary>
        /// <returns></returns>
        private void  connectToDatabase()
        {
             // The path is relative, so the database lives in the process's current directory, and
             // opening creates the file there if it does not exist.
             m_dbConnection = new SQLiteConnection("Data Source=PYDatabase.db;Version=3;");
            m_dbConnection.Open();
        }


        /// <summary>
        /// 创建表
        /// </summary>
        /// <returns></returns>
        private void createTable()
        {
            // Only id is unique, so the same anchor can be stored more than once; if not exists
            // lets this run on every start.
            string sqlStr = @"create table  if not exists anchor_collection (id integer primary key AUTOINCREMENT,anchorId TEXT ,name TEXT, type TEXT,anchorType INTEGER)";
            SQLiteCommand command = new SQLiteCommand(sqlStr, m_dbConnection);
            command.ExecuteNonQuery();
        }


        public void insertModel( CollectionModel model)
        {
            string insertSQL = "insert into anchor_collection (anchorId,name,type,anchorType) values (";
            insertSQL = insertSQL + "@anchorId,";
            insertSQL = insertSQL + "@name,";
            insertSQL = insertSQL + "@type,";
            // The category number comes from the enum, not the caller, while the model's values go
            // in as parameters.
            insertSQL = insertSQL + ((int)DBAnchorType.Anchor_Common).ToString() + ")";

            SQLiteCommand command = new SQLiteCommand(insertSQL, m_dbConnection);
            // The model's id is written to the anchorId column, not the table's own id.
            command.Parameters.AddWithValue("@anchorId", model.id);
            command.Parameters.AddWithValue("@name", model.name);
            command.Parameters.AddWithValue("@type", model.type);
            command.ExecuteNonQuery();

        }

        public void insertEmotionModel(CollectionModel model)
        {
            string insertSQL = "insert into anchor_collection (anchorId,name,type,anchorType) values (";
            insertSQL = insertSQL + "@anchorId,";
            insertSQL = insertSQL + "@name,";
            insertSQL = insertSQL + "@type,";
            insertSQL = insertSQL + ((int)DBAnchorType.Anchor_Emotion).ToString() + ")";

            SQLiteCommand command = new SQLiteCommand(insertSQL, m_dbConnection);
            command.Parameters.AddWithValue("@anchorId", model.id);
            command.Parameters.AddWithValue("@name", model.name);
            command.Parameters.AddWithValue("@type", model.type);
            command.ExecuteNonQuery();

        }

        public void deleteModel(CollectionModel model)
        {
            string deleteSQL = "delete from anchor_collection where ";
            // Matches on name within the category, so every row with that name there is removed,
            // duplicates included, while the same name in the other category stays.
            deleteSQL = deleteSQL + "name=@name and anchorType=" + ((int)DBAnchorType.Anchor_Common).ToString();
             SQLiteCommand command = new SQLiteCommand(deleteSQL, m_dbConnection);
             command.Parameters.AddWithValue("@name", model.name);
             command.ExecuteNonQuery();
        }
        public void deleteEmotionModel(CollectionModel model)
        {
            string deleteSQL = "delete from anchor_collection where ";
            deleteSQL = deleteSQL + "name=@name and anchorType=" + ((int)DBAnchorType.Anchor_Emotion).ToString();
            SQLiteCommand command = new SQLiteCommand(deleteSQL, m_dbConnection);
            command.Parameters.AddWithValue("@name", model.name);
            command.ExecuteNonQuery();
        }
        public Collection<CollectionModel> queryCommonModels()
        {
            // Sorting by descending id lists the most recently inserted entries first, since id
            // autoincrements.
            string query_sql = "select * from anchor_collection where anchorType = " + ((int)DBAnchorType.Anchor_Common).ToString() + " order by id desc";

            SQLiteCommand command = new SQLiteCommand(query_sql, m_dbConnection);
            SQLiteDataReader reader = command.ExecuteReader();
            Collection<CollectionModel> collectionModels = new Collection<CollectionModel>();
            while (reader.Read())
            {
                string anchorId = reader["anchorId"].ToString();
                string name= reader["name"].ToString();
                string type = reader["type"].ToString();
                // The constructor takes type, anchorId, name in that order, unlike the table's
                // column order.
                CollectionModel model = new CollectionModel(type,anchorId,name);
                collectionModels.Add(model);
            }
            reader.Dispose();
            command.Dispose();
            return collectionModels;
        }

        public Collection<CollectionModel> queryEmotionModels()
        {
            // Same read as queryCommonModels, limited to emotion rows.
            string query_sql = "select * from anchor_collection where anchorType = " + ((int)DBAnchorType.Anchor_Emotion).ToString() + " order by id desc";

            SQLiteCommand command = new SQLiteCommand(query_sql, m_dbConnection);
            SQLiteDataReader reader = command.ExecuteReader();
            Collection<CollectionModel> collectionModels = new Collection<CollectionModel>();
            while (reader.Read())
            {
                string anchorId = reader["anchorId"].ToString();
                string name = reader["name"].ToString();
                string type = reader["type"].ToString();
                CollectionModel model = new CollectionModel(type, anchorId, name);
                collectionModels.Add(model);
            }
            reader.Dispose();
            command.Dispose();
            return collectionModels;
        }

    }
}
