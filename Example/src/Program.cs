/*
 * Saves each command-line argument as a customer name unless validation reports it empty, then
 * prints the CustomerName column of every loaded customer row.
 */
using System;
using System.Data;
using BAL;
namespace Example
{
    class Program
    {
        static void Main(string[] args)
        {
            ClsCustomerBAL objCustomerBAL = new ClsCustomerBAL();
            foreach (string strCustomerName in args)
            {
                // Only the Empty result blocks saving; any other validation result still saves.
                if (objCustomerBAL.ValidateCustomerName(strCustomerName) == ValidationResult.Empty)
                {
                    Console.WriteLine("Empty name, not saved.");
                }
                else
                    objCustomerBAL.SaveRecord(strCustomerName);
            }
            foreach (DataRow row in objCustomerBAL.LoadCustomers().Rows)
            {
                Console.WriteLine(row["CustomerName"]);
            }
        }
    }
}
