Create Table TblCustomer(CustomerName nvarchar(50));
