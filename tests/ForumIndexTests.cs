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
        private string index = Directory.CreateTempSubdirectory().FullName;
        private string[] fields = new string[] { "PostTitle", "PostContent", "ReplyContent" };

        public ForumIndexTests()
        {
            DbHelperSQL.Factory = SqliteFactory.Instance;
            DbHelperSQL.connectionString = "Data Source=" + index + "/forum.db";
            DbHelperSQL.ExecuteSql(File.ReadAllText(AppContext.BaseDirectory + "forum.sql"));
            // Topic 1 in forum 7 has HTML, topic 2 in forum 8 a word only its reply holds.
            Post("MainPost VALUES (@Id, @Parent, @Id, @Id, @Text, @Text)", 1, 7, "<p>数据库 &amp; 索引</p>");
            Post("MainPost VALUES (@Id, @Parent, @Id, @Id, @Text, @Text)", 2, 8, "数据库备份");
            Post("ReplyPost VALUES (@Id, @Parent, @Id, @Id, @Text)", 12, 1, "同意");
            Post("ReplyPost VALUES (@Id, @Parent, @Id, @Id, @Text)", 13, 2, "镜像");
        }

        private static void Post(string into, int id, int parent, string text)
        {
            DbHelperSQL.ExecuteSql("INSERT INTO " + into, "@Id", id, "@Parent", parent, "@Text", text);
        }

        [Fact]
        public void CreateForumIndexSavesWatermark()
        {
            Assert.True(new Indexer(index, false).CreateForumIndex());
            IndexSearcherBll bll = new IndexSearcherBll();
            Assert.Equal(2, bll.GetUnIndexMainPostId());
            Assert.Equal(13, bll.GetUnIndexReplyPostId());
        }

        [Fact]
        public void QueryReturnsPageOfTopics()
        {
            new Indexer(index, false).CreateForumIndex();
            int total;
            DataTable all = new Searcher(index).Query("数据库", fields, null, 0, 10, out total);
            DataTable page = new Searcher(index).Query("数据库", fields, null, 1, 1, out total);
            Assert.Equal(2, total);
            Assert.Equal(1, page.Rows.Count);
            Assert.Equal(all.Rows[1]["mainPostId"], page.Rows[0]["mainPostId"]);

            DataTable forum = new Searcher(index).Query("数据库", fields, new string[] { "7" }, 0, 10, out total);
            Assert.Equal(1, total);
            Assert.Equal("数据库 & 索引", forum.Rows[0]["PostContent"]);
            Assert.Equal("2", new Searcher(index).Query("镜像", fields, null, 0, 10, out total).Rows[0]["mainPostId"]);
        }
    }
}
