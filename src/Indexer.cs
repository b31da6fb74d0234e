/*
 * Brings a Lucene full-text index of forum topics up to date from the database. CreateForumIndex
 * reads two stored watermarks, the last indexed main-post and reply IDs, and fetches the topics
 * after them. It writes one document per topic, holding the main post and all its replies. Each
 * document replaces any earlier one with the same main-post ID, so a topic reindexed for new
 * replies is not duplicated. The raised watermarks are saved back only after the writer is
 * optimized and closed, so the next run resumes from there.
 */
using System;
using System.Data;
using System.IO;
using System.Data.SqlClient;

using Lucene.Net.Analysis;
using Lucene.Net.Index;
using Lucene.Net.Documents;
using Lucene.Net.QueryParsers;

using Pelderia.BLL;
using Pelderia.DBUtility;

namespace Pelderia.Search
{
    public class Indexer
    {
        private Pelderia.BLL.IndexSearcherBll _indexSearcherBll;
        private CLAS.ChineseAnalyzer cnAnalyzer;
        private IndexWriter _indexWriter = null;

        string _strIndexDir = string.Empty;
        /// <summary>
        /// 是否进行增量索引
        /// 如果是false表示创建新索引；如果是true表示增量索引
        /// </summary>
        bool _bIncrease = false;

        /// <summary>
        /// The index directory and mode are only stored here; nothing touches the disk until
        /// CreateForumIndex opens the writer.
        /// </summary>
        public Indexer(string indexDir, bool bIncrease)
        {
            _indexSearcherBll = new IndexSearcherBll();
            _strIndexDir = indexDir;
            _bIncrease = bIncrease;
            cnAnalyzer = new CLAS.ChineseAnalyzer();
        }

        /// <summary>
        /// Indexes topics after the stored main-post watermark, one document per topic, then saves
        /// the new highest topic and reply IDs; returns false only if saving them fails.
        /// A topic with replies after the stored reply watermark is indexed again with all replies.
        /// </summary>
        public bool CreateForumIndex()
        {
            //获得未索引主贴ID
            int UnIndexMainPostId = _indexSearcherBll.GetUnIndexMainPostId();
            //获得未索引回复ID
            int UnIndexReplyPostId = _indexSearcherBll.GetUnIndexReplyPostId();

            //获得未被索引主贴集
            DataTable dt = _indexSearcherBll.GetUnindexMainPost(UnIndexMainPostId, UnIndexReplyPostId);

            //若索引目录不存在则新建
            bool bIndexExist = System.IO.Directory.Exists(_strIndexDir);//判断目录是否存在
            if (!bIndexExist)  //不存在则创建
            {
                System.IO.Directory.CreateDirectory(_strIndexDir); //创建目录
            }

            // The third argument is true for a new index, discarding any existing one in the
            // directory, and false when _bIncrease adds to it.
            _indexWriter = new IndexWriter(_strIndexDir, cnAnalyzer, !_bIncrease); //IndexWriter对象
            //启动符合格式索引,指定索引存储格式为true
            _indexWriter.SetUseCompoundFile(true);
            //设置文档字段值最大大小
            _indexWriter.SetMaxFieldLength(Int32.MaxValue);
            //设置合并因子，存储文档数目，越大检索越慢，但占的内存越大
            _indexWriter.SetMergeFactor(1000);
            //设置合并文档数的最大文档数。越大更新越慢，但占用的内存越大
            _indexWriter.SetMaxMergeDocs(10000);
            //设置最小合并文档数，越大索引时间越短，占用内存越大
            _indexWriter.SetMaxBufferedDocs(1000);
            // Each PostId seen here can raise the main-post watermark; with no rows it stays as
            // read and is saved back unchanged.
            foreach (DataRow dr in dt.Rows)
            {
                int MainPostId = Convert.ToInt32(dr["PostId"]);
                if (MainPostId > UnIndexMainPostId)
                {
                    UnIndexMainPostId = MainPostId;
                }

                Document docForum = new Document();

                // UN_TOKENIZED keeps each ID or author name as one exact term, which the ForumId
                // TermQuery in Searcher and the mainPostId term in UpdateDocument below rely on to
                // match.
                docForum.Add(new Field("mainAuthor", dr["AuthorName"].ToString().Trim(), Field.Store.YES, Field.Index.UN_TOKENIZED));
                docForum.Add(new Field("mainAuthorId", dr["AuthorId"].ToString().Trim(), Field.Store.YES, Field.Index.UN_TOKENIZED));
                docForum.Add(new Field("mainPostId", dr["PostId"].ToString().Trim(), Field.Store.YES, Field.Index.UN_TOKENIZED));
                docForum.Add(new Field("ForumId", dr["ForumId"].ToString().Trim(), Field.Store.YES, Field.Index.UN_TOKENIZED));
                // Title and content go through the Chinese analyzer so they can be searched by
                // words; content is first passed through GetParserHtml.
                docForum.Add(new Field("PostTitle", dr["PostTitle"].ToString().Trim(), Field.Store.YES, Field.Index.TOKENIZED));
                docForum.Add(new Field("PostContent", Pelderia.DBUtility.Common.GetParserHtml(dr["PostContent"].ToString().Trim()), Field.Store.YES, Field.Index.TOKENIZED));

                //获得该主贴所有回复集
                DataTable dtReply = _indexSearcherBll.GetUnindexReplyPost(MainPostId);
                // A null reply table counts as no replies, so the topic is still indexed with its
                // main post alone.
                if (dtReply == null)
                {
                    dtReply = new DataTable();
                }

                // Every reply adds fields under the same names, so three replies give the document
                // three replyAuthor values; the highest ReplyPostId becomes the new reply
                // watermark.
                foreach (DataRow drReply in dtReply.Rows)
                {
                    int ReplyPostId = Convert.ToInt32(drReply["ReplyPostId"]);
                    if (ReplyPostId > UnIndexReplyPostId)
                    {
                        UnIndexReplyPostId = ReplyPostId;
                    }

                    docForum.Add(new Field("replyAuthor", drReply["AuthorName"].ToString().Trim(), Field.Store.YES, Field.Index.UN_TOKENIZED));
                    docForum.Add(new Field("replyAuthorId", drReply["AuthorId"].ToString().Trim(), Field.Store.YES, Field.Index.UN_TOKENIZED));
                    docForum.Add(new Field("replyPostId", drReply["ReplyPostId"].ToString().Trim(), Field.Store.YES, Field.Index.UN_TOKENIZED));
                    docForum.Add(new Field("PostId", drReply["PostId"].ToString().Trim(), Field.Store.YES, Field.Index.UN_TOKENIZED));
                    docForum.Add(new Field("ReplyContent", Pelderia.DBUtility.Common.GetParserHtml(drReply["ReplyContent"].ToString().Trim()), Field.Store.YES, Field.Index.TOKENIZED));
                }

                // UpdateDocument deletes any document whose mainPostId equals this topic's ID and
                // then adds the new one, keeping one current document per topic across incremental
                // runs.
                _indexWriter.UpdateDocument(new Term("mainPostId", MainPostId.ToString()), docForum);
            }
            // Optimize merges segments before Close commits the changes; since the watermarks are
            // saved only after this, an exception while indexing leaves the old ones for the next
            // run.
            _indexWriter.Optimize();//优化索引
            _indexWriter.Close(); //关闭IndexWriter          

            bool flag = _indexSearcherBll.UpdateIndexConfigId(UnIndexMainPostId, UnIndexReplyPostId);
            if (!flag)
                return false;
            return true;
        } 
    }
}
