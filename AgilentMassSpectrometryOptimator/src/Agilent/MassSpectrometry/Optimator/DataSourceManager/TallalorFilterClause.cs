using System;
using System.Collections.Generic;
using System.Data;
using System.Text;

namespace Agilent.MassSpectrometry.Optimator.DataSourceManager
{
    #region Enumerations

    /// <summary>
    /// Comparison of a filter clause.
    /// </summary>
    public enum OperatorType
    {
        /// <summary>The column equals the literal, e.g. 'Name'.</summary>
        Equal,
        /// <summary>The column is one of a literal list, e.g. ('a','b').</summary>
        IS_IN
    }

    /// <summary>
    /// How a filter clause is joined to the clause before it.
    /// </summary>
    public enum ClauseCombinationOperator
    {
        /// <summary>Takes the operator of the clause before, or AND.</summary>
        NONE,
        /// <summary>Both clauses must hold.</summary>
        AND,
        /// <summary>Either clause may hold.</summary>
        OR
    }

    #endregion

    /// <summary>
    /// The filter given to the Get*View methods of the data source manager.
    /// </summary>
    public interface ITallalorFilterClause
    {
        /// <summary>
        /// Adds a clause: column, comparison, literal as written in SQL (quotes doubled), and the
        /// operator that joins the clause to the one before.
        /// </summary>
        void AddFilter(string column, OperatorType operatorType, string value, ClauseCombinationOperator combination);

        /// <summary>
        /// Removes every clause.
        /// </summary>
        void ClearFilter();
    }

    /// <summary>
    /// A list of clauses that turns into a DataColumn expression for each table of a view.
    /// </summary>
    public class TallalorFilterClause : ITallalorFilterClause
    {
        #region Private types and members

        /// <summary>
        /// One clause as the caller added it.
        /// </summary>
        private class Clause
        {
            public string Column;
            public OperatorType Operator;
            public string Value;
            public ClauseCombinationOperator Combination;
        }

        private List<Clause> m_clauses = new List<Clause>();

        #endregion

        #region ITallalorFilterClause

        /// <summary>
        /// Adds a clause to the filter.
        /// </summary>
        public void AddFilter(string column, OperatorType operatorType, string value, ClauseCombinationOperator combination)
        {
            Clause clause = new Clause();
            clause.Column = column;
            clause.Operator = operatorType;
            clause.Value = value;
            clause.Combination = combination;
            m_clauses.Add(clause);
        }

        /// <summary>
        /// Removes every clause.
        /// </summary>
        public void ClearFilter()
        {
            m_clauses.Clear();
        }

        #endregion

        #region Expression

        /// <summary>
        /// A copy of the clauses of a filter, so that a view keeps its filter when the caller
        /// changes the filter afterwards. Null for no filter.
        /// </summary>
        internal static TallalorFilterClause Copy(ITallalorFilterClause filter)
        {
            TallalorFilterClause source = filter as TallalorFilterClause;
            if (source == null)
            {
                return null;
            }
            TallalorFilterClause copy = new TallalorFilterClause();
            copy.m_clauses.AddRange(source.m_clauses);
            return copy;
        }

        /// <summary>
        /// Builds the row filter for a table from the clauses whose column the table has; the others
        /// do not restrict it. Clause i joins the clauses before it with its own operator, or with the
        /// operator of clause i-1 when its own is NONE, and with AND when both are NONE. An empty
        /// string means every row.
        /// </summary>
        internal string GetExpression(DataColumnCollection columns)
        {
            StringBuilder expression = new StringBuilder();
            for (int i = 0; i < m_clauses.Count; i++)
            {
                Clause clause = m_clauses[i];
                if (!columns.Contains(clause.Column))
                {
                    continue;
                }
                string condition = "[" + clause.Column.Replace("]", "\\]") + "] " +
                                   (clause.Operator == OperatorType.IS_IN ? "IN " : "= ") + clause.Value;
                if (expression.Length == 0)
                {
                    expression.Append("(" + condition + ")");
                    continue;
                }
                ClauseCombinationOperator combination = clause.Combination;
                if (combination == ClauseCombinationOperator.NONE && i > 0)
                {
                    combination = m_clauses[i - 1].Combination;
                }
                string joiner = (combination == ClauseCombinationOperator.OR) ? " OR " : " AND ";
                expression.Insert(0, "(");
                expression.Append(")" + joiner + "(" + condition + ")");
            }
            return expression.ToString();
        }

        #endregion
    }
}
