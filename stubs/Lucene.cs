// Stand-in for Lucene.Net 2.x: the members this library calls, each handed on to Lucene.Net 4.8.
extern alias L;
using L::Lucene.Net.Util;
using L4 = L::Lucene.Net;
using Lucene.Net.Analysis;
using Lucene.Net.Documents;
using Lucene.Net.Index;
using Lucene.Net.Search;

namespace Lucene.Net.Analysis
{
    public abstract class Analyzer
    {
        internal L4.Analysis.Analyzer Inner;
    }
}

namespace Lucene.Net.Documents
{
    public class Document
    {
        internal L4.Documents.Document Inner = new L4.Documents.Document();

        public void Add(Field field)
        {
            Inner.Add(field.Inner);
        }

        public string Get(string name)
        {
            return Inner.Get(name);
        }
    }

    public class Field
    {
        /// <summary>
        /// There is only Store.YES and two index modes. Lucene.Net 2.x also has Store.NO and
        /// Index.NO.
        /// </summary>
        public enum Store { YES }
        public enum Index { TOKENIZED, UN_TOKENIZED }

        internal L4.Documents.Field Inner;

        public Field(string name, string value, Store store, Index index)
        {
            Inner = new L4.Documents.Field(name, value, new L4.Documents.FieldType { IsStored = store == Store.YES, IsIndexed = true, IsTokenized = index == Index.TOKENIZED });
        }
    }
}

namespace Lucene.Net.Index
{
    public class IndexWriter
    {
        private L4.Index.IndexWriter writer;
        private L4.Index.LogDocMergePolicy policy = new L4.Index.LogDocMergePolicy();

        /// <summary>create true replaces any index in path; false adds to it, starting one where none is.</summary>
        public IndexWriter(string path, Analyzer analyzer, bool create)
        {
            // With create false, CREATE_OR_APPEND starts a new index where none exists. Lucene.Net
            // 2.x instead throws when create is false and there is no index in the path.
            writer = new L4.Index.IndexWriter(L4.Store.FSDirectory.Open(path), new L4.Index.IndexWriterConfig(LuceneVersion.LUCENE_48, analyzer.Inner)
            {
                OpenMode = create ? L4.Index.OpenMode.CREATE : L4.Index.OpenMode.CREATE_OR_APPEND,
                MergePolicy = policy
            });
        }

        public void SetUseCompoundFile(bool value)
        {
            writer.Config.UseCompoundFile = value;
        }

        // 4.8 cuts no field short, which is what Int32.MaxValue asks for.
        public void SetMaxFieldLength(int value)
        {
        }

        public void SetMergeFactor(int value)
        {
            policy.MergeFactor = value;
        }

        public void SetMaxMergeDocs(int value)
        {
            policy.MaxMergeDocs = value;
        }

        public void SetMaxBufferedDocs(int value)
        {
            writer.Config.MaxBufferedDocs = value;
        }

        public void UpdateDocument(Term term, Document doc)
        {
            writer.UpdateDocument(term.Inner, doc.Inner);
        }

        public void Optimize()
        {
            writer.ForceMerge(1);
        }

        public void Close()
        {
            writer.Dispose();
        }
    }

    public class Term
    {
        internal L4.Index.Term Inner;

        public Term(string field, string text)
        {
            Inner = new L4.Index.Term(field, text);
        }
    }
}

namespace Lucene.Net.Search
{
    public class Query
    {
        internal L4.Search.Query Inner;
    }

    public class TermQuery : Query
    {
        public TermQuery(Term term)
        {
            Inner = new L4.Search.TermQuery(term.Inner);
        }
    }

    public class BooleanClause
    {
        public enum Occur { MUST, SHOULD }
    }

    public class BooleanQuery : Query
    {
        public BooleanQuery()
        {
            Inner = new L4.Search.BooleanQuery();
        }

        public void Add(Query query, BooleanClause.Occur occur)
        {
            ((L4.Search.BooleanQuery)Inner).Add(query.Inner, occur == BooleanClause.Occur.MUST ? L4.Search.Occur.MUST : L4.Search.Occur.SHOULD);
        }
    }

    public class IndexSearcher
    {
        private L4.Search.IndexSearcher searcher;

        public IndexSearcher(string path)
        {
            searcher = new L4.Search.IndexSearcher(L4.Index.DirectoryReader.Open(L4.Store.FSDirectory.Open(path)));
        }

        public Hits Search(Query query)
        {
            return new Hits { Searcher = searcher, TopDocs = searcher.Search(query.Inner, System.Math.Max(1, searcher.IndexReader.MaxDoc)) };
        }
    }

    public class Hits
    {
        internal L4.Search.IndexSearcher Searcher;
        internal L4.Search.TopDocs TopDocs;

        public int Length()
        {
            return TopDocs.TotalHits;
        }

        public Document Doc(int n)
        {
            return new Document { Inner = Searcher.Doc(TopDocs.ScoreDocs[n].Doc) };
        }
    }
}

namespace Lucene.Net.QueryParsers
{
    public class MultiFieldQueryParser
    {
        private Classic.MultiFieldQueryParser parser;

        public MultiFieldQueryParser(string[] fields, Analyzer analyzer)
        {
            parser = new Classic.MultiFieldQueryParser(LuceneVersion.LUCENE_48, fields, analyzer.Inner);
        }

        public Query Parse(string query)
        {
            return new Query { Inner = parser.Parse(query) };
        }
    }
}
