/*
 * Shared static store of car meshes and materials, their Up variants, explosion colors, product
 * names and names, plus an _isLoaded flag.
 */
using UnityEngine;
using System.Collections.Generic;

public class MainResource
{
	public static bool _isLoaded = false;
	
  public static List<Mesh> _carMeshs = new List<Mesh>();
  public static List<Material> _carMaterials = new List<Material>();
  public static List<Mesh> _carMeshsUp = new List<Mesh>();
  public static List<Material> _carMaterialsUp = new List<Material>();
	public static List<Color> _carExplostionColors = new List<Color>();
  public static List<string> _carProductNames = new List<string>();
	public static List<string> _carNames = new List<string>();
}
