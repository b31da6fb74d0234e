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
    /// Search side over the index written by Indexer; Query and ShowHits return no rows.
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
        /// Static, so every Searcher shares the last searcher opened by the directory constructor.
        /// </summary>
        private static IndexSearcher indexSearcher;

        /// <summary>
        /// This constructor opens no searcher; Query needs one opened by the other constructor.
        /// </summary>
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
            Query query = null;

            // The query is still null when passed to Search.
            Hits resultHits = indexSearcher.Search(query);
            // Always returns null with resultCount 0.
            return null;
        }

        public DataTable ShowHits(Hits resultHits)
        {
            DataTable tb = new DataTable();

            return tb;
        }
    }
}
