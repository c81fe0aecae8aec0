/*
 * Exposes the last woken instance statically, along with its store manager reference.
 */
using UnityEngine;

public class ProductManager : MonoBehaviour
{
	public static ProductManager instance;

	public ProductStoreManager m_productStoreManager;

	void Awake()
	{
		instance = this;
	}
}
