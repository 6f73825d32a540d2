/*
 * Runs a text query against a spreadsheet file through the Microsoft Excel ODBC driver and returns
 * the rows as a DataTable. The constructor builds one connection from the file path, and every
 * VeriTablosuGetir call reuses it.
 */
using System;
using System.Data;
using System.Data.Odbc ;
namespace EvtaDex.DataBase
{
    public class DatabaseCommunicator
    {
        private OdbcConnection connection = null;
        private string veritabaniDosyasi = "";

        public DatabaseCommunicator(string dosyaAdi)
        {
            veritabaniDosyasi = dosyaAdi;
            connection = new OdbcConnection("Driver={Microsoft Excel Driver (*.xls)};DriverId=790;Dbq=" + veritabaniDosyasi + ";");
        }

        public DataTable VeriTablosuGetir(string sorgu)
        {

            OdbcDataAdapter dataAdapter = new OdbcDataAdapter();

            DataTable dTable = new DataTable();

            try
            {
                OdbcCommand command = new OdbcCommand();

                command.CommandText = sorgu;
                command.Connection = connection;

                dataAdapter.SelectCommand = command;

                // Fill opens the connection if it is closed and closes it again afterwards, so no
                // explicit Open is needed.
                dataAdapter.Fill(dTable);
            }
            catch (Exception ex)
            {

                // Any failure is rethrown as a plain Exception whose message is the literal "hata"
                // followed by the original exception's full text.
                throw new Exception("hata" + ex.ToString());
            }

            return dTable;
        }


    }
}
