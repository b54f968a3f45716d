# make: bin/Calc.exe; make test: build and run the NUnit tests under Xvfb; make run: start the program.
MCS = mcs
REFS = -r:System.Windows.Forms.dll -r:System.Drawing.dll -r:System.Numerics.dll
SRC = $(wildcard src/*.cs)
TESTS = $(wildcard tests/*.cs)
RES = bin/MyNamespace.ConfigForm.resources

.PHONY: all test run clean

all: bin/Calc.exe

$(RES): src/ConfigForm.resx src/ConfigForm.ico
	mkdir -p bin
	resgen -usesourcepath src/ConfigForm.resx $@

bin/Calc.exe: $(SRC) $(RES)
	$(MCS) -target:winexe -out:$@ $(REFS) -resource:$(RES),MyNamespace.ConfigForm.resources $(SRC)

bin/Tests.dll: $(TESTS) bin/Calc.exe
	$(MCS) -target:library -out:$@ -pkg:nunit -r:bin/Calc.exe $(REFS) $(TESTS)

# Fails when a test fails; the last line counts the test cases in bin/TestResult.xml.
test: bin/Tests.dll
	cd bin && rm -f TestResult.xml && { xvfb-run -a nunit-console -nologo Tests.dll; rc=$$?; \
	p=$$(grep -s '<test-case' TestResult.xml | grep -c 'success="True"'); \
	f=$$(grep -s '<test-case' TestResult.xml | grep 'executed="True"' | grep -c 'success="False"'); \
	echo "$$p passed, $$f failed"; exit $$rc; }

run: bin/Calc.exe
	cp AutoExec.XIC bin/
	cd bin && mono Calc.exe

clean:
	rm -rf bin
