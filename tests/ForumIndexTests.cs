/*
 * Each test gets a fresh SQLite forum database and index in its own temp folder, holding two
 * topics and three replies. The tests check the watermark an indexing run saves. They also check
 * search paging, forum filtering, matches in replies and a later incremental run.
 */
using System;
using System.Data;
using System.IO;
using Microsoft.Data.Sqlite;
using Pelderia.BLL;
using Pelderia.DBUtility;
using Xunit;

namespace Pelderia.Search.Tests
{
    public class ForumIndexTests
    {
        private const string Topic = "MainPost VALUES (@Id, @Parent, @Id, @Id, @Text, @Text)";
        private const string Reply = "ReplyPost VALUES (@Id, @Parent, @Id, @Id, @Text)";
        private string index = Directory.CreateTempSubdirectory().FullName;
        private int total;

        public ForumIndexTests()
        {
            DbHelperSQL.Factory = SqliteFactory.Instance;
            DbHelperSQL.connectionString = "Data Source=" + index + "/forum.db";
            // Runs forum.sql from the test output folder as one command with no parameters.
            DbHelperSQL.ExecuteSql(File.ReadAllText(AppContext.BaseDirectory + "forum.sql"));
            Post(Topic, 1, 7, "<p>数据库 &amp; 索引</p>");
            Post(Topic, 2, 8, "数据库备份");
            // Topic 2's reply 11 is below topic 1's reply 12.
            Post(Reply, 12, 1, "同意");
            Post(Reply, 11, 2, "日志");
            Post(Reply, 13, 2, "镜像");
        }

        private static void Post(string into, int id, int parent, string text)
        {
            DbHelperSQL.ExecuteSql("INSERT INTO " + into, "@Id", id, "@Parent", parent, "@Text", text);
        }

        /// <summary>
        /// A page holds one row, so start picks a single topic. total is overwritten on every call.
        /// </summary>
        private DataTable Query(string query, int start, params string[] forums)
        {
            return new Searcher(index).Query(query, new string[] { "PostTitle", "PostContent", "ReplyContent" }, forums, start, 1, out total);
        }

        [Fact]
        public void CreateForumIndexSavesWatermark()
        {
            Assert.True(new Indexer(index, false).CreateForumIndex());
            IndexSearcherBll bll = new IndexSearcherBll();
            // The watermarks are the largest ids, 2 and 13, even though reply 11 was inserted
            // last.
            Assert.Equal(2, bll.GetUnIndexMainPostId());
            Assert.Equal(13, bll.GetUnIndexReplyPostId());
        }

        [Fact]
        public void QueryReturnsPageOfTopics()
        {
            new Indexer(index, false).CreateForumIndex();
            // Start 1 gives the second of the two 数据库 topics, while total still counts both.
            DataTable page = Query("数据库", 1);
            Assert.Equal(2, total);
            Assert.Equal(1, page.Rows.Count);
            Assert.NotEqual(Query("数据库", 0).Rows[0]["mainPostId"], page.Rows[0]["mainPostId"]);
            // Only topic 1 is in forum 7. Its content comes back with tags removed and &amp;
            // decoded.
            Assert.Equal("数据库 & 索引", Query("数据库", 0, "7").Rows[0]["PostContent"]);
            Assert.Equal(1, total);
            // A match found only in ReplyContent still reports the parent topic as mainPostId.
            Assert.Equal("2", Query("镜像", 0).Rows[0]["mainPostId"]);
            Assert.Equal("2", Query("日志", 0).Rows[0]["mainPostId"]);

            // An increase keeps the topics indexed before and rebuilds topic 1 with its new reply.
            Post(Topic, 3, 7, "数据库迁移");
            Post(Reply, 14, 1, "归档");
            new Indexer(index, true).CreateForumIndex();
            Query("数据库", 0);
            // Topics 1 and 2 are kept and topic 3 is added, so 数据库 now matches three.
            Assert.Equal(3, total);
            // Both terms are required, so only a topic holding both its earlier reply and its new
            // one matches.
            Assert.Equal("1", Query("+同意 +归档", 0).Rows[0]["mainPostId"]);
        }
    }
}
