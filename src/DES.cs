/*
 * An empty public class named DES, with no fields or methods.
 */
using System.Security.Cryptography;

public class DES
{
}
