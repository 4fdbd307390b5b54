-- Crea la base de datos de TELVATRO; el instalador pone su nombre en lugar de XXXXXX.
-- Sin ficheros indicados, SQL Server deja XXXXXX.mdf y XXXXXX_log.LDF en su carpeta de datos.
USE master
GO
CREATE DATABASE [XXXXXX]
GO
USE [XXXXXX]
GO
-- Colas de atencion
CREATE TABLE Colas (
    Id int IDENTITY(1,1) PRIMARY KEY,
    Cola nvarchar(50) NOT NULL,
    Descripcion nvarchar(100) NULL,
    Bonificacion int NOT NULL DEFAULT 0,
    Numero int NOT NULL DEFAULT 0,
    Activa bit NOT NULL DEFAULT 1,
    CitaPrevia bit NOT NULL DEFAULT 0,
    Cerrada bit NOT NULL DEFAULT 0,
    SalaEspera nvarchar(50) NULL,
    NifObligatorio bit NOT NULL DEFAULT 0,
    ColaEspecial bit NOT NULL DEFAULT 0
)
GO
-- Categorias estadisticas con las que el operador cierra cada atencion
CREATE TABLE CategoriasEstadisticas (
    Id int IDENTITY(1,1) PRIMARY KEY,
    Codigo nvarchar(20) NOT NULL,
    Categoria nvarchar(100) NOT NULL
)
GO
-- Candidatos (visitantes) y su paso por colas y mesas
CREATE TABLE Candidatos (
    Id int IDENTITY(1,1) PRIMARY KEY,
    Nif nvarchar(20) NULL,
    Nombre nvarchar(100) NULL,
    HoraCita datetime NULL,
    Estado nchar(1) NULL,
    HoraCalculada datetime NULL,
    HoraAtendido datetime NULL,
    HoraPresente datetime NULL,
    HoraFinalizado datetime NULL,
    HoraEstimada datetime NULL,
    Turno nvarchar(20) NULL,
    CitaMultiple int NULL,
    NumeroTicket nvarchar(20) NULL,
    Cola nvarchar(50) NULL,
    Operador nvarchar(50) NULL,
    Mesa nvarchar(20) NULL,
    CodigoEstadistico nvarchar(20) NULL,
    CitaVinculada nvarchar(20) NULL,
    CodigoGestor nvarchar(20) NULL,
    NIU nvarchar(20) NULL
)
GO
