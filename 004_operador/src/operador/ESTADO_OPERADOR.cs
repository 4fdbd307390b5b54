namespace operador
{
    /// <summary>
	/// Estados de conexión del operador al servidor
	/// </summary>
	public enum ESTADO_OPERADOR
	{
		PREVIO = 0, //Para emepezar desde cero
		CONECTADO,
		LIBRE,
		ESPERANDO,
		TRABAJANDO,
		DESCANSANDO,
		RECONECTANDO, //Está en el proceso inicial
		NO_RECUPERAR = -1 //Operador no controlado. No debe de reanudar su sesión, pero se puede recuperar al final. 
	}
}
