/*
 * Stores and lists customer names and sends a notification mail when one is added. SaveRecord
 * first sends a fixed HTML notice over SMTP with SSL on port 587, then inserts the trimmed name
 * into TblCustomer. LoadCustomers reads every stored name into a DataTable, and
 * ValidateCustomerName sorts a name into Empty or Valid. Both SQL methods share one connection
 * string and each opens and disposes its own connection.
 */
using System;
using System.Linq;
using System.Data.SqlClient;
using System.Data;
using System.Net;
using System.Net.Mail;
namespace BAL
{
    public enum ValidationResult
    {
        Valid,
        Empty,
        InValid
    }
    public class ClsCustomerBAL
    {
        /// <summary>
        /// Read once when the type is initialized; if the variable is unset the value is null.
        /// </summary>
        static readonly string ConnectionString = Environment.GetEnvironmentVariable("BAL_CONNECTION_STRING");
        public bool SendEmail()
        {
           
            using MailMessage message = new MailMessage();

            // set the addresses 
            message.From = new MailAddress("jdoe@mail.example", "John Doe");
            message.To.Add(new MailAddress("jdoe@mail.example"));

            // set the content 
            message.Subject = "New Customer Added";
            message.Priority = MailPriority.Normal;
            message.IsBodyHtml = true;
            message.Body = "Hello Alex Sir<br>&nbsp;&nbsp;New Customer added to the list.";
            // send the email 

            using SmtpClient client = new SmtpClient(Environment.GetEnvironmentVariable("BAL_SMTP_HOST") ?? "smtp.gmail.com", 587); // specifying the smtp server 

            client.EnableSsl = true;

            NetworkCredential mailCredential = new NetworkCredential("jdoe", ""); // Declaring the crededntials 

            client.Credentials = mailCredential; // credentials assigned to mail client

            // Send blocks until the server accepts the message and throws on failure, so true only
            // follows a send that did not throw.
            client.Send(message); // sending the mail

            return true;
        }
        
        public bool InsertCustomer(string strCustomerName)
        {
            using (SqlConnection con = new SqlConnection(ConnectionString))
            {
                SqlCommand cmd = con.CreateCommand();
                cmd.CommandText = "Insert Into TblCustomer(CustomerName) values(@CustomerName)";
                // A null name throws here, before the connection is opened.
                cmd.Parameters.AddWithValue("@CustomerName", strCustomerName.Trim());
                con.Open();
                cmd.ExecuteNonQuery();
            }
            return true;
        }
        public bool SaveRecord(string strCustomerName)
        {
            // The mail goes out before the insert, so a failed insert still leaves the notice
            // sent, while a failed send inserts no row.
            SendEmail();
            InsertCustomer(strCustomerName);
            return true;
        }
        public DataTable LoadCustomers()
        {

            using (SqlConnection con = new SqlConnection(ConnectionString))
            {
                SqlCommand cmd = con.CreateCommand();
                cmd.CommandText = "Select CustomerName from TblCustomer";
                SqlDataAdapter sda = new SqlDataAdapter(cmd);
                DataTable dataTable = new DataTable();
                // Fill opens and closes the closed connection itself, and the rows are copied into
                // the table, so it stays usable after the connection is disposed.
                sda.Fill(dataTable);
                return dataTable;
            }

        }
        public ValidationResult ValidateCustomerName(string strCustomerName)
        {
            // Whitespace-only input such as "  " trims to empty and counts as Empty; InValid is
            // never returned, and null throws.
            if (strCustomerName.Trim() == string.Empty)
            {
                return ValidationResult.Empty;
            }
            else
                return ValidationResult.Valid;
        }
    }
}
