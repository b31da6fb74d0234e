/*
 * Runs full-text queries against the forum index and returns one page of matching topics as a
 * DataTable. Query parses the text over the chosen fields and can restrict it to forum IDs.
 * ShowHits then turns every hit into a row, and Query drops the rows outside the requested page.
 */
using System.Data;

using Lucene.Net.Documents;
using Lucene.Net.Index;
using Lucene.Net.Search;
using Lucene.Net.Analysis;
using Lucene.Net.QueryParsers;
using CLAS;

using Pelderia.BLL;

namespace Pelderia.Search
{
    /// <summary>
    /// Search side over the index written by Indexer.
    /// </summary>
    public class Searcher
    {
        //检管索引目录对象
        private string indexDir;
        public string IndexDir
        {
            get { return indexDir; }
            set { indexDir = value; }
        }

        /// <summary>
        /// Static, so the searcher opened by the last constructor call that took a directory is
        /// shared by all instances; the parameterless constructor and IndexDir leave it unchanged.
        /// </summary>
        private static IndexSearcher indexSearcher;

        public Searcher()
        {

        }

        public Searcher(string _indexDir)
        {
            indexSearcher = new IndexSearcher(_indexDir);
        }

        /// <summary>
        /// 开始查询
        /// </summary>
        /// <param name="strQuery">查询条件</param>
        /// <param name="strField">查询条件字段</param>
        /// <param name="strCategory">论坛ID</param>
        /// <param name="nStart">结果起始行</param>
        /// <param name="nCount">共返回多少条结果</param>
        /// <param name="resultCount">结果总条数</param>
        /// <returns>返回结果DataTable</returns>

        public DataTable Query(string strQuery, string[] strField, string[] strCategory, int nStart, int nCount, out int resultCount)
        {
            resultCount = 0;
            Query query = new MultiFieldQueryParser(strField, new ChineseAnalyzer()).Parse(strQuery);
            //限定论坛
            if (strCategory != null && strCategory.Length > 0)
            {
                // The forum IDs are OR'ed together, and both the text query and this group are
                // required, so a hit must match the text and belong to at least one listed forum.
                BooleanQuery forumQuery = new BooleanQuery();
                foreach (string forumId in strCategory)
                {
                    forumQuery.Add(new TermQuery(new Term("ForumId", forumId)), BooleanClause.Occur.SHOULD);
                }
                BooleanQuery boolQuery = new BooleanQuery();
                boolQuery.Add(query, BooleanClause.Occur.MUST);
                boolQuery.Add(forumQuery, BooleanClause.Occur.MUST);
                query = boolQuery;
            }

            Hits resultHits = indexSearcher.Search(query);
            resultCount = resultHits.Length();
            //只留所要的一页
            DataTable tb = ShowHits(resultHits);
            // Walking backwards keeps the indexes not yet visited stable while rows are removed.
            // With nStart 10 and nCount 10, only rows 10 to 19 remain, and resultCount still
            // reports all hits.
            for (int i = tb.Rows.Count - 1; i >= 0; i--)
            {
                if (i < nStart || i >= nStart + nCount)
                {
                    tb.Rows.RemoveAt(i);
                }
            }
            return tb;
        }

        public DataTable ShowHits(Hits resultHits)
        {
            DataTable tb = new DataTable();
            tb.Columns.Add("mainPostId");
            tb.Columns.Add("mainAuthor");
            tb.Columns.Add("PostTitle");
            tb.Columns.Add("PostContent");
            for (int i = 0; i < resultHits.Length(); i++)
            {
                Document doc = resultHits.Doc(i);
                // Only the stored main-post fields are copied; the reply fields in each document
                // are not returned.
                tb.Rows.Add(doc.Get("mainPostId"), doc.Get("mainAuthor"), doc.Get("PostTitle"), doc.Get("PostContent"));
            }
            return tb;
        }
    }
}
