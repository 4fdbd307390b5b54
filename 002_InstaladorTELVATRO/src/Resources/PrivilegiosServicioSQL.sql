-- Da sus derechos al inicio de sesion ServidorTelvatro, con el que el servidor TELVATRO entra en la instancia.
USE master
GO
ALTER LOGIN [ServidorTelvatro] ENABLE
GO
EXEC sp_addsrvrolemember 'ServidorTelvatro', 'sysadmin'
GO
