using System;
using System.IO;
using Microsoft.Data.Sqlite;
using Pelderia.BLL;
using Pelderia.DBUtility;
using Xunit;

namespace Pelderia.Search.Tests
{
    public class ForumIndexTests
    {
        private string index = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());

        public ForumIndexTests()
        {
            Directory.CreateDirectory(index);
            DbHelperSQL.Factory = SqliteFactory.Instance;
            DbHelperSQL.connectionString = "Data Source=" + Path.Combine(index, "forum.db");
            DbHelperSQL.ExecuteSql(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "forum.sql")));
            Topic(1, 7, "数据库设计", "<p>数据库 &amp; 索引</p>");
            Reply(12, 1, "同意");
            Topic(2, 8, "数据库备份", "每天备份");
            Reply(11, 2, "日志");
            Reply(13, 2, "镜像");
        }

        private static void Topic(int postId, int forumId, string title, string content)
        {
            DbHelperSQL.ExecuteSql("INSERT INTO MainPost VALUES (@PostId, @ForumId, @PostId, @AuthorName, @PostTitle, @PostContent)",
                "@PostId", postId, "@ForumId", forumId, "@AuthorName", "作者" + postId, "@PostTitle", title, "@PostContent", content);
        }

        private static void Reply(int replyPostId, int postId, string content)
        {
            DbHelperSQL.ExecuteSql("INSERT INTO ReplyPost VALUES (@ReplyPostId, @PostId, 9, 'reply', @ReplyContent)",
                "@ReplyPostId", replyPostId, "@PostId", postId, "@ReplyContent", content);
        }

        [Fact]
        public void CreateForumIndexSavesWatermark()
        {
            Assert.True(new Indexer(index, false).CreateForumIndex());
            IndexSearcherBll bll = new IndexSearcherBll();
            Assert.Equal(2, bll.GetUnIndexMainPostId());
            Assert.Equal(13, bll.GetUnIndexReplyPostId());
        }
    }
}
