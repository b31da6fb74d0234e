/*
 * Keeps the indexing watermark, which is the largest topic id and reply id already indexed, in the
 * IndexConfig row. It also selects the topics the watermark shows are new or changed, along with
 * their replies.
 */
using System;
using System.Data;
using Pelderia.DBUtility;

namespace Pelderia.BLL
{
    /// <summary>
    /// The posts to index and the stored watermark (IndexConfig).
    /// </summary>
    public class IndexSearcherBll
    {
        public int GetUnIndexMainPostId()
        {
            // Rows[0] throws on an empty IndexConfig, so the table needs its row before any run.
            return Convert.ToInt32(DbHelperSQL.Query("SELECT MainPostId FROM IndexConfig").Rows[0][0]);
        }

        public int GetUnIndexReplyPostId()
        {
            return Convert.ToInt32(DbHelperSQL.Query("SELECT ReplyPostId FROM IndexConfig").Rows[0][0]);
        }

        public DataTable GetUnindexMainPost(int mainPostId, int replyPostId)
        {
            // A topic is taken if it is newer than the topic watermark or if any of its replies is
            // newer than the reply watermark. Because of IN, the topic appears once. With
            // watermarks 2 and 13, adding topic 3 and reply 14 to topic 1 selects topics 1 and 3.
            return DbHelperSQL.Query("SELECT PostId, ForumId, AuthorId, AuthorName, PostTitle, PostContent FROM MainPost WHERE PostId > @PostId OR PostId IN (SELECT PostId FROM ReplyPost WHERE ReplyPostId > @ReplyPostId) ORDER BY PostId",
                "@PostId", mainPostId, "@ReplyPostId", replyPostId);
        }

        public DataTable GetUnindexReplyPost(int mainPostId)
        {
            return DbHelperSQL.Query("SELECT ReplyPostId, PostId, AuthorId, AuthorName, ReplyContent FROM ReplyPost WHERE PostId = @PostId ORDER BY ReplyPostId",
                "@PostId", mainPostId);
        }

        public bool UpdateIndexConfigId(int mainPostId, int replyPostId)
        {
            // There is no WHERE clause, so every IndexConfig row is set. An empty table changes 0
            // rows and gives false.
            return DbHelperSQL.ExecuteSql("UPDATE IndexConfig SET MainPostId = @MainPostId, ReplyPostId = @ReplyPostId",
                "@MainPostId", mainPostId, "@ReplyPostId", replyPostId) > 0;
        }
    }
}
