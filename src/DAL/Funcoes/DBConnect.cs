/*
 * Runs SQL text, stored procedures, scalar and non-query commands against one MySQL connection.
 * The connection is held in a static field, so every instance shares it, and all access is
 * serialized on one static lock object. The constructor and conectar rebuild that connection when
 * ServidorInformation reports no server or a changed server, then lower the change flag; the query
 * methods open it on demand. The adapter, the last command and the transaction belong to each
 * instance. So BeginTransaction, the commands meant to join it, and Commit or Rollback must all go
 * through the same instance.
 */
using System;
using MySql.Data.MySqlClient;
using System.Data;
using BeldaVel.Modelos;

namespace BeldaVel.DAL.Funcoes
{
    public class DBConnect
    {
        static private MySqlConnection _cn;
        /// <summary>
        /// Static lock object created by the first constructor call; every member takes it before
        /// touching _cn, _da, _cmd or _tr.
        /// </summary>
        static private object _lock_cn;
        private MySqlTransaction _tr = null;

        private MySqlDataAdapter _da = null;
        private MySqlCommand _cmd = null;

        public DataTable ExecutarSP(String stored_procedure, DataTable reg)
        {
            lock (_lock_cn)
            {
                DataTable dt = new DataTable();

                // conectar also opens the connection. When no server is set, _cn stays null and an
                // empty table is returned.
                conectar();

                if (_cn == null)
                    return dt;

                if (_da == null)
                {
                    _da = new MySqlDataAdapter();
                }

                // A fresh command on each call means parameters from the previous procedure call
                // are not carried over.
                _da.SelectCommand = new MySqlCommand(stored_procedure, _cn);
                _da.SelectCommand.CommandType = CommandType.StoredProcedure;

                if (reg != null && reg.Rows.Count > 0)
                {
                    for (int i = 0; i < reg.Columns.Count; i++)
                    {
                        _da.SelectCommand.Parameters.AddWithValue("@" + reg.Columns[i].ColumnName, reg.Rows[0][i].ToString());
                        _da.SelectCommand.Parameters["@" + reg.Columns[i].ColumnName].Direction = ParameterDirection.Input;
                    }
                }

                _da.Fill(dt);

                return dt;
            }
        }

        /// <summary>
        /// Clearing the server (ServidorAtual null) closes and drops the shared connection. A new
        /// or changed server replaces it, and the flag is lowered so later instances keep reusing
        /// it.
        /// </summary>
        public DBConnect()
        {
            if(_lock_cn == null)
                _lock_cn = new Object();

            lock (_lock_cn)
            {
                if (ServidorInformation.ServidorAtual == null)
                {
                    if (_cn != null)
                    {
                        _cn.Close();
                        _cn = null;
                    }
                }
                else if (_cn == null || ServidorInformation.ServidorAtualAlterado)
                {
                    if (_cn != null)
                        _cn.Close();
                    _cn = new MySqlConnection(ServidorInformation.ServidorAtual.ConnectionString);

                    ServidorInformation.SetServidorAtualAlterado(false);
                }
            }
        }

        /// <summary>
        /// Only drops this instance's references; the shared connection is not closed and outlives
        /// the instance.
        /// </summary>
        ~DBConnect()
        {
            _tr = null;
            _da = null;
            _cmd = null;
        }

        /// <summary>
        /// Same rebuild rule as the constructor, plus opening the connection. With no server set it
        /// does nothing and leaves _cn as it was.
        /// </summary>
        public void conectar()
        {
            lock (_lock_cn)
            {
                if (ServidorInformation.ServidorAtual != null)
                {
                    if (_cn == null || ServidorInformation.ServidorAtualAlterado)
                    {
                        if (_cn != null)
                            _cn.Close();
                        _cn = new MySqlConnection(ServidorInformation.ServidorAtual.ConnectionString);

                        ServidorInformation.SetServidorAtualAlterado(false);
                    }

                    if (isClosed())
                    {
                        _cn.Open();
                    }
                }
            }
        }

        public void desconectar()
        {
            lock (_lock_cn)
            {
                if (_cn != null && !isClosed())
                {
                    _cn.Close();
                }
            }
        }

        /// <summary>
        /// Besides closing, clears the driver's pool for this connection string so the pooled
        /// physical connections are dropped too; the strings from ServidorInformation turn pooling
        /// on.
        /// </summary>
        public void desconectarpool()
        {
            lock (_lock_cn)
            {
                if (_cn != null)
                {
                    if (!isClosed())
                        _cn.Close();

                    MySqlConnection.ClearPool(_cn);
                }
            }
        }

        /// <summary>
        /// Reads _cn.State directly, so callers check _cn for null first.
        /// </summary>
        public bool isClosed()
        {
            lock (_lock_cn)
            {
                return (_cn.State == ConnectionState.Closed);
            }
        }

        /// <summary>
        /// Returns an empty table when there is no connection. After the first call the adapter is
        /// reused with its command set back to plain text on the current _cn, even after an
        /// ExecutarSP call or a rebuilt _cn.
        /// </summary>
        public DataTable executar(String cmd_sql)
        {
            lock (_lock_cn)
            {
                DataTable dt = new DataTable();
                
                // Unlike ExecutarSP, this does not rebuild _cn after a server change; it uses
                // whatever the constructor or conectar left in place.
                if (_cn != null)
                {
                    if (isClosed())
                    {
                        _cn.Open();
                    }

                    if (_da == null)
                    {
                        _da = new MySqlDataAdapter(cmd_sql, _cn);
                    }
                    else
                    {
                        _da.SelectCommand.CommandText = cmd_sql;
                        _da.SelectCommand.CommandType = CommandType.Text;
                        _da.SelectCommand.Connection = _cn;
                    }

                    _da.Fill(dt);
                }

                return dt;
            }
        }

        public void executarNonQuery(String cmd_sql)
        {
            lock (_lock_cn)
            {
                if (_cn != null)
                {
                    if (isClosed())
                    {
                        _cn.Open();
                    }

                    // Commands join this instance's open transaction when one exists, so
                    // statements issued between BeginTransaction and Commit or Rollback apply
                    // together.
                    if (_tr != null)
                    {
                        _cmd = new MySqlCommand(cmd_sql, _cn, _tr);
                    }
                    else
                    {
                        _cmd = new MySqlCommand(cmd_sql, _cn);
                    }

                    // Keeping the command in _cmd lets LastInsertedId report the id generated by
                    // this statement.
                    _cmd.ExecuteNonQuery();
                }
            }
        }

        public Object executarScalar(String cmd_sql)
        {
            lock (_lock_cn)
            {
                if (_cn != null)
                {
                    if (isClosed())
                    {
                        _cn.Open();
                    }

                    if (_tr != null)
                    {
                        _cmd = new MySqlCommand(cmd_sql, _cn, _tr);
                    }
                    else
                    {
                        _cmd = new MySqlCommand(cmd_sql, _cn);
                    }

                    return _cmd.ExecuteScalar();
                }

                return null;
            }
        }

        public void BeginTransaction()
        {
            lock (_lock_cn)
            {
                if (_cn != null)
                {
                    // The connection is not opened here, so an earlier call such as conectar or a
                    // query must have opened it.
                    _tr = _cn.BeginTransaction();
                }
            }
        }

        public void Commit()
        {
            lock (_lock_cn)
            {
                if (_cn != null && _tr != null)
                {
                    try
                    {
                        if (isClosed())
                        {
                            _cn.Open();
                        }

                        _tr.Commit();
                    }
                    finally
                    {
                        // Cleared even when Commit throws, so the instance never reuses a finished
                        // or failed transaction.
                        _tr = null;
                    }
                }
            }
        }

        public void Rollback()
        {
            lock (_lock_cn)
            {
                if (_cn != null && _tr != null)
                {
                    try
                    {
                        if (isClosed())
                        {
                            _cn.Open();
                        }

                        _tr.Rollback();
                    }
                    finally
                    {
                        // Cleared whether or not Rollback succeeds, for the same reason as in
                        // Commit.
                        _tr = null;
                    }
                }
            }
        }

        public Int64 LastInsertedId()
        {
            lock (_lock_cn)
            {
                // Reports the value from the most recent executarNonQuery or executarScalar call
                // on this instance, or 0 before any such call.
                if (_cmd != null)
                    return _cmd.LastInsertedId;
                else
                    return 0;
            }
        }
    }
}
