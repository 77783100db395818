@echo off
rem Prints the volume line of the drive given as first argument; Utility.GetHdserial reads its serial.
vol %1
